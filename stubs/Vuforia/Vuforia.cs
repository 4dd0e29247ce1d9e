// Stand-in for the Vuforia AR SDK: trackables with their tracking status and event handlers, the
// Vuforia camera with its video background event, and the camera rig's behaviours. The phone's
// tracker is the host: it sets a trackable's status and announces a changed video background.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public interface IVideoBackgroundEventHandler
	{
		void OnVideoBackgroundConfigChanged();
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

		List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
		Status status = Status.NOT_FOUND;
		string trackableName = "";

		/// <summary>The target's name in the database; the host sets it.</summary>
		public string TrackableName
		{
			get { return trackableName; }
			set { trackableName = value ?? ""; }
		}

		public Status CurrentStatus { get { return status; } }

		public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
		{
			if (!handlers.Contains(trackableEventHandler)) handlers.Add(trackableEventHandler);
		}

		/// <summary>
		/// The host's side, the tracker on the phone: a changed status calls OnTrackableStateChanged
		/// (previous, new) of each registered handler that is still there. The same status again is
		/// no change and calls nothing.
		/// </summary>
		public void SetStatus(Status newStatus)
		{
			Status previous = status;
			if (previous == newStatus) return;
			status = newStatus;
			Host.RunScripts(() =>
			{
				foreach (ITrackableEventHandler handler in handlers.ToArray())
				{
					Object asObject = handler as Object;
					if ((object)asObject != null && asObject == null) continue;
					handler.OnTrackableStateChanged(previous, newStatus);
				}
			});
		}

		/// <summary>Handlers are not serialized: a copy starts with none of its own.</summary>
		internal override void AfterCopy()
		{
			handlers = new List<ITrackableEventHandler>();
		}
	}

	public class CylinderTargetAbstractBehaviour : TrackableBehaviour { }

	public class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }

	public class CloudRecoAbstractBehaviour : MonoBehaviour { }

	public class VuforiaBehaviour : MonoBehaviour
	{
		List<IVideoBackgroundEventHandler> handlers = new List<IVideoBackgroundEventHandler>();

		/// <summary>The VuforiaBehaviour of the current scene, or null when it has none.</summary>
		public static VuforiaBehaviour Instance
		{
			get
			{
				VuforiaBehaviour found = null;
				foreach (Component c in Engine.components)
				{
					VuforiaBehaviour vb = c as VuforiaBehaviour;
					if (vb == null) continue;
					if (vb.isLive) return vb;
					if (found == null) found = vb;
				}
				return found;
			}
		}

		public void RegisterVideoBgEventHandler(IVideoBackgroundEventHandler videoBackgroundEventHandler)
		{
			if (!handlers.Contains(videoBackgroundEventHandler)) handlers.Add(videoBackgroundEventHandler);
		}

		/// <summary>
		/// The host's side: the video background's configuration changed (the phone turned, the
		/// camera restarted); calls OnVideoBackgroundConfigChanged of each registered handler.
		/// </summary>
		public void AnnounceVideoBackgroundChanged()
		{
			Host.RunScripts(() =>
			{
				foreach (IVideoBackgroundEventHandler handler in handlers.ToArray())
				{
					Object asObject = handler as Object;
					if ((object)asObject != null && asObject == null) continue;
					handler.OnVideoBackgroundConfigChanged();
				}
			});
		}

		internal override void AfterCopy()
		{
			handlers = new List<IVideoBackgroundEventHandler>();
		}
	}

	/// <summary>Smooths the tracked camera pose; here only enabled.</summary>
	public class SmoothCamera : MonoBehaviour { }

	/// <summary>Feeds the phone's camera image; here only enabled.</summary>
	public class WebCamBehaviour : MonoBehaviour { }

	/// <summary>Stereo eyewear setup of the camera rig; here only enabled.</summary>
	public class DigitalEyewearBehaviour : MonoBehaviour { }
}
