/*
 * Tracks one stepless action: FinishInitialize sizes it from this weight, and SetProgress maps a 0
 * to 1 fraction onto that size.
 */
using System;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{
	internal class SingleAction : BaseAction, ISingleAction
	{
		private double _percentage;
		public double Percentage
		{
			get { return _percentage; }
		}

		public SingleAction(string name, double percentage)
			: base(name)
		{
			_percentage = percentage;
		}

		public void SetProgress(double newProgress)
		{
			if (newProgress < 0 || newProgress > 1)
			{
				throw new Exception("NewProgress should belong to [0, 1]");
			}
			// Truncates toward zero; e.g. ActionSize 40 and 0.37 give 14.
			CurrentProgress = (int)(newProgress * ActionSize);
		}
	}
}
