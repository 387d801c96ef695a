using System;

namespace ST
{
	/// <summary>
	/// Base for a mechanic that animates one value of the target: the value it had at init is kept
	/// and put back on reset, and each update applies the progress.
	/// </summary>
	[Serializable]
	public abstract class ValueTweenMechanic<T> : BaseTweenMechanic
	{
		protected T _initial;

		/// <summary>
		/// The animated value of the target.
		/// </summary>
		protected abstract T Value { get; set; }

		protected override void Init()
		{
			_initial = Value;
		}

		protected override void ResetInternalState()
		{
			Value = _initial;
		}

		protected override void UpdateProgress(float progress)
		{
			ApplyProgress(progress);
		}
	}
}
