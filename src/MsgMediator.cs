/*
 * Declares one handler taking a MsgFacade message id, a body and an Action.
 */
using System;
using UnityEngine;

public interface MsgMediator{

	void handleMsg(MsgFacade.MsgType msgId, object body, Action action);

}
