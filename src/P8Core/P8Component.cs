using UnityEngine;
using P8Core.P8Time;

namespace P8Core
{
	/// <summary>
	/// Base of the studio's components: Start/Update/OnDestroy that subclasses override and call as base, an
	/// UpdateByTime tick every TimeToUpdate seconds of game time (0: every frame; int.MaxValue: never), and the
	/// OnPause/OnContinue calls of TimeServer.
	/// </summary>
	public class P8Component : MonoBehaviour
	{
		float _timeToUpdate = 0f;
		float _updatedTime = 0f;

		public float TimeToUpdate {
			get { return _timeToUpdate; }
			set { _timeToUpdate = value; }
		}

		public void ResetUpdatedTime()
		{
			_updatedTime = 0f;
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			if (_timeToUpdate >= int.MaxValue || TimeServer.IsPaused)
				return;
			_updatedTime += TimeServer.DeltaTime;
			if (_updatedTime >= _timeToUpdate) {
				float timePassed = _updatedTime;
				_updatedTime = 0f;
				UpdateByTime(timePassed);
			}
		}

		protected virtual void UpdateByTime(float timePassed)
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public virtual void OnPause()
		{
		}

		public virtual void OnContinue()
		{
		}
	}
}
