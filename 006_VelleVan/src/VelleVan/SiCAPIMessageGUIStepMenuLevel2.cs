using System;
using VelleVan.Consts;

namespace VelleVan
{
	/// <summary>
	/// Receives the native level-2 step menu message and raises it to subscribers as managed menu
	/// data.
	/// </summary>
	public class SiCAPIMessageGUIStepMenuLevel2
		: SiCAPIMessageHandler<VelleVan.Consts.SiSMessageGUIMenuData>
	{
		/// <summary>
		/// Accepts only an object whose exact runtime type is the menu data class; a subclass
		/// instance is rejected as well. A null argument fails at GetType with a
		/// NullReferenceException, not an ArgumentException.
		/// </summary>
		public override void Post(object obj)
		{
			if (obj.GetType() == typeof(VelleVan.Consts.SiSMessageGUIMenuData))
			{
				Post((VelleVan.Consts.SiSMessageGUIMenuData)obj);
			}
			else
			{
				// Any other type is refused here rather than being passed on.
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// The delegate returned here is what native code calls for each incoming message.
		/// </summary>
		protected override unsafe Delegate CreateProxy()
		{
			return new MsgProxy(proxy);
		}

		/// <summary>
		/// Runs on the native callback. Every exception is caught so that none escapes into native
		/// frames.
		/// </summary>
		protected virtual unsafe void proxy(SiCRTMessageGUIStepMenuLevel2* rMessage)
		{
			try
			{
				// The incoming message is copied into the handler's own message object first, so
				// that the stored message matches the one being reported.
				Module1.AssignMessageGUIStepMenuLevel2((SiCRTMessageGUIStepMenuLevel2*)m_pMessage, rMessage);
				// The reply data is read out, dereferenced and converted into a managed object.
				// Subscribers therefore receive managed data only and never a native pointer.
				VelleVan.Consts.SiSMessageGUIMenuData mResult = Module1.ToManagedMenuData(Module1.DereferenceMenuReplyData(Module1.GetMenuReplyData(rMessage)));
				raise_MessageArrived(mResult);
			}
			catch (Exception exception)
			{
				// The exception goes to debug output and is also reported through OnError;
				// subscribers are not notified in that case.
				System.Diagnostics.Debug.WriteLine(exception);
				OnError(exception);
			}
		}

		// Declaration of delegate type
		public unsafe delegate void MsgProxy(SiCRTMessageGUIStepMenuLevel2* rMessage);
	}
}
