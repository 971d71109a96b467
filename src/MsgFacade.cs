/*
 * Keeps one mediator list per message type in a static dictionary. Mediators are called in the
 * order they registered. Registering a mediator twice makes it handle each message twice. A type
 * with no mediators drops its message.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Hands each message to the MsgMediators registered for its type.
/// </summary>
public static class MsgFacade {
    public enum MsgType { LoadABcarSuccess }

    private static readonly Dictionary<MsgType, List<MsgMediator>> mediators = new Dictionary<MsgType, List<MsgMediator>>();

    public static void registerMediator (MsgType type, MsgMediator mediator) {
        if (!mediators.ContainsKey(type))
            mediators[type] = new List<MsgMediator>();
        mediators[type].Add(mediator);
    }

    public static void sendMsg (MsgType type, object body, Action action) {
        if (mediators.ContainsKey(type)) {
            foreach (MsgMediator mediator in mediators[type])
                mediator.handleMsg(type, body, action);
        }
    }
}
