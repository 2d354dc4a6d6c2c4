/*
 * Tracks a progress action that advances in fixed increments: the constructor stores how many
 * steps there are and how much each adds, and DoStep adds StepSize to the CurrentProgress
 * inherited from BaseAction.
 */
using System.Windows.Forms;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{
    internal class Iteration : BaseAction, IIteration
    {
        private int _stepsLeft;
        private int _stepsNumber;
        private int _stepSize;

        public Iteration(string name, int stepsNumber, int stepSize) : base(name)
        {
            StepsNumber = stepsNumber;
            StepSize = stepSize;

            _stepsLeft = StepsNumber;
        }

        public int StepsNumber
        {
            get
            {
                return _stepsNumber;
            }
            protected set
            {
                _stepsNumber = value;
            }
        }

        public int StepSize
        {
            get
            {
                return _stepSize;
            }
            protected set
            {
                _stepSize = value;
            }
        }

        /// <summary>
        /// Does nothing when StepsNumber is zero or negative. Otherwise it decrements _stepsLeft
        /// and adds StepSize, so four steps of 25 raise CurrentProgress by 100.
        /// </summary>
        public void DoStep()
        {
            if (StepsNumber > 0)
            {
                _stepsLeft--;

                CurrentProgress += StepSize;
            }
        }
    }
}
