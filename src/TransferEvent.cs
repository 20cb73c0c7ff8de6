using UnityEngine;

/// <summary>
/// End of a transfer (TransferBezier): strValue is the tag of the role carried, vTargetPoint
/// where it arrives.
/// </summary>
public class TransferEvent
{
	public const string EVENT_TRANSFER_END		= "EVENT_TRANSFER_END";
	public const string EVENT_DEAD_TRANSFER_END	= "EVENT_DEAD_TRANSFER_END";

	public string	type;
	public string	strValue;
	public Vector3	vTargetPoint;

	public TransferEvent(string type, string strValue, Vector3 vTargetPoint)
	{
		this.type = type;
		this.strValue = strValue;
		this.vTargetPoint = vTargetPoint;
	}
}
