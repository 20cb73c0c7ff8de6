/*
 * Keeps a native event-wrapper handle created from a callback, registers or unregisters it for
 * each event ID, and releases it in OnDestroy.
 */
using UnityEngine;
using RailSDK;
namespace RailSDK
{
	public class RailEventWrapperForUnity{
		/// <summary>
		/// Register and unregister calls both pass this handle, so they belong before OnDestroy
		/// releases it.
		/// </summary>
		private System.IntPtr c_rail_event;
		public RailEventWrapperForUnity(RailEventCallBack fun){
			c_rail_event = RailNativeEntryPoints.NewRailEventWrapper (fun);
		}
		public void	RailRegisterEvent(ERailEventID id){
			RailNativeEntryPoints.RailRegisterEvent (id, c_rail_event);
		}
		public void RailUnregisterEvent(ERailEventID id){
			RailNativeEntryPoints.RailUnregisterEvent (id, c_rail_event);
		}
		public void OnDestroy(){
			RailNativeEntryPoints.ReleaseRailEventWrapper (c_rail_event);
		}
	
	}
}
