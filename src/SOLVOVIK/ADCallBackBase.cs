/*
 * Unity component that records which ADsType it serves and exposes virtual ad lifecycle hooks,
 * each of which in this base only writes a debug log line; subclasses override the hooks they need
 * and receive the type through Init.
 */
using UnityEngine;

namespace SOLVOVIK
{
	public class ADCallBackBase : MonoBehaviour
	{
		public ADsType aDsType;

		public virtual void Init(ADsType _aDsType)
		{
			aDsType = _aDsType;
		}

		public virtual void CallOnAdLoaded()
		{
			Debug.Log("CallbackBase  OnAdLoaded");
		}

		public virtual void CallOnAdOpening()
		{
			Debug.Log("CallbackBase  OnAdOpening");
		}

		public virtual void CallOnAdStarted()
		{
			Debug.Log("CallbackBase  OnAdStarted");
		}

		public virtual void CallOnAdClosed()
		{
			Debug.Log("CallbackBase  OnAdClosed");
		}

		public virtual void CallOnAdRewarded(params object[] objs)
		{
			Debug.Log("CallbackBase  OnAdRewarded");
		}


		public virtual void CallOnAdLeavingApplication()
		{
			Debug.Log("CallbackBase  OnAdLeavingApplication");
		}

		public virtual void CallOnAdCompleted()
		{
			Debug.Log("CallbackBase  OnAdCompleted");

		}

		/// <summary>
		/// The failure message is not included in the log output.
		/// </summary>
		public virtual void CallOnAdFailedToLoad(string msg)
		{
			Debug.Log("CallbackBase  OnAdFailedToLoad");
		}

		public virtual void CallOnAdHide()
		{
			Debug.Log("CallbackBase  OnAdHide");
		}
	}
}
