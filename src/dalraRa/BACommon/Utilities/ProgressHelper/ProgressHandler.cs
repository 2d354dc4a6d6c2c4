using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using System.Collections;
using dalraRa.Common;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{
	/// <summary>
	/// Handler for simple progress bars.
	/// 
	/// Supports actions and iterations.
	/// When working with single actions one should set their execution time (in arbitrary units) - 
	/// this way progress bar will correctly show current progress.
	/// 
	/// When working with iterations one should be as accurate as possible with specifying their steps numbers.
	/// </summary>
	public class ProgressHandler
	{
		private int _ticksNumber;

		//create IAction methods can't be called after initialization finished
		private bool _isInitialized = false;

		private List<IAction> _actions = new List<IAction>();

		//component for showing progress dialogs and checking if user has canceled operation
		private ITrackCancel _trackCancel;


		public ProgressHandler(ITrackCancel trackCancel)
		{
			_trackCancel = trackCancel;
		}

		//add newly created action to helper and subscribe to it's events
		private void AddAction(IAction action)
		{
			action.Started += Action_Started;
			action.ProgressChanged += action_ProgressChanged;
			_actions.Add(action);
		}

		private void action_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Only the difference is forwarded, so repeated progress reports within one action add
			// up without double counting.
			MovePositionForward(e.NewProgress - e.OldProgress);
		}


		//Method to define action that has duration. This method can be called repeatedly to add new actions
		//execution time measure units should be common for all actions
		//e.g. time unit is second, and we have 5 actions lasting 10, 20 sec, 10, 30, 30 sec respectively

		//action that does not have steps can be tracked by invoking Step() and by setting ISingleAction progress
		public void AddSingleAction(string name, double duration = 1)
		{
			if (duration < 0)
			{
				throw new Exception("You can't add actions with negative execution time");
			}
			if (_isInitialized)
			{
				throw new Exception("You can't add data in initialized collection");
			}
			AddAction(new SingleAction(name, duration));
		}

		//Method to define iteration - a number of operation repetitions. This method can be called repeatedly to add new iterations
		//each step can last different time, that's why we are specifying stepsNumber and stepSize
		//e.g. iteration which is expected to last 200 sec, can be counted as 20 steps of 10 sec length

		//Iteration can be tracked by invoking Step() and by setting IIteration.NewProgress property
		public void AddIteration(string name, int stepsNumber, int stepSize = 1)
		{
			if(stepsNumber < 0)
			{
				throw new Exception("You can't add iteration with negative steps number");
			}
			if (stepSize < 0)
			{
				throw new Exception("You can't add iteration with negative step size");
			}
			if (_isInitialized)
			{
				throw new Exception("you can't add data in initialized collection");
			}
			AddAction(new Iteration(name, stepsNumber, stepSize));
		}

		//call this method after all actions and iterations are added
		//this method calculates how many Step() calls will be needed
		public void FinishInitialize()
		{
			// Calling this again without ClearHelper does nothing, so sizes and counters are
			// computed only once per set of actions.
			if (!_isInitialized)
			{
				_currentProgress = 0;
				_isInitialized = true;
				int iterationsSize = 0;
				_ticksNumber = 0;
				_lastUpdatedProgress = 0;

				//count iteration size in arbitrary units
				foreach (IAction action in _actions)
				{
					if (action is Iteration)
					{
						var iteration = action as Iteration;
						// Iteration size is steps times step size; e.g. 20 steps of 10 units give
						// 200 units toward the bar's range.
						iteration.ActionSize = iteration.StepSize * iteration.StepsNumber;
                        iterationsSize += iteration.ActionSize;
					}
				}
                // With no iterations the single-action percentages are scaled against 100, so a
                // duration of 0.3 becomes 30 ticks.
                if (iterationsSize == 0)
                {
                    //if there were no iterations added - we should make up the size arbitrary unit
                    iterationsSize = 100;
                }
				//convert SingleActions execution time to steps
				foreach (IAction action in _actions)
				{
					if (action is SingleAction)
					{
						var singleAction = action as SingleAction;
						// Duration is used as a fraction of the total iteration size; e.g. 0.25
						// against 400 iteration units gives 100 ticks. Zero or tiny durations
						// still get at least one tick, so their messages and progress are not
						// lost.
						singleAction.ActionSize = Math.Max(1, (int)(singleAction.Percentage * iterationsSize));
					}
				}

				//count computing steps number
				foreach (IAction action in _actions)
				{
					// Summing is done after both size passes above, because single-action sizes
					// depend on the iteration total.
					var baseAction = action as BaseAction;
					if (baseAction != null)
					{
						_ticksNumber += baseAction.ActionSize;
					}
				}

				// The progressor range equals the sum of all action sizes, so completing every
				// action lands exactly at the maximum.
				ProgressorUtilities.SetRange(_trackCancel, 0, _ticksNumber);
			}

		}
		
		public IEnumerable<IAction> Actions
		{
			get
			{
				// Actions are only handed out after sizes have been computed, because their
				// progress is scaled by ActionSize.
				if (!_isInitialized)
				{
					throw new Exception("You should finish initialization before trying to get actions");
				}
				foreach (IAction action in _actions)
				{
					yield return action;
				}
			}
		}

		//clears all the information about action and iteration. After one has called this method FinishInitialize must be called again when 
		//actions are added for the second time
		public void ClearHelper()
		{
			if (_isInitialized)
			{
				// Clearing leaves the event subscriptions and counters; FinishInitialize resets
				// the counters on the next run.
				_actions.Clear();
				_isInitialized = false;
			}
		}

		//increment power of ticks by given step and update progress we haven't used for this moment
		private int _currentProgress;
		//first time update progress each time we pass this part of progress bar
		private double _refreshRate = 0.005;
		private int _lastUpdatedProgress;

		public ITrackCancel TrackCancel
		{
			get { return _trackCancel; }
			set
			{
				// The range was already written to the old progressor, so swapping it after
				// initialization would leave the new one without a range.
				if (_isInitialized)
				{
					throw new Exception("You can't set TrackCancel when helper is initialized");
				}
				_trackCancel = value;
			}
		}

		private void Action_Started(object sender, EventArgs e)
		{
			var action = sender as BaseAction;
			// Actions with zero size do not replace the message, so a skipped action leaves the
			// previous text visible.
			if(action.ActionSize > 0)
			{
				ProgressorUtilities.SetMessage(_trackCancel, action.Name);
			}

			

		}

		private void MovePositionForward(int step)
		{
			_currentProgress += step;
			// The bar and the cancel check are touched only after progress grows by more than half
			// a percent of all ticks; e.g. with 2000 ticks, only after more than 10 new ticks.
			if ((_currentProgress - _lastUpdatedProgress) > (_ticksNumber * _refreshRate))
			{
				_lastUpdatedProgress = _currentProgress;
				if (_trackCancel != null)
				{
					// A cancel is not checked when the bar reaches exactly the maximum, so a
					// finished job cannot be aborted at its last step.
					if (_currentProgress != _ticksNumber)
					{
						//do not check cancel after 'step' call, when position setted to 100%
						ProgressorUtilities.CheckCancel(_trackCancel);
					}
					//this check is just for safety - application should not crash when no progressbar was provided
					if (_trackCancel.Progressor is IStepProgressor)
						(_trackCancel.Progressor as IStepProgressor).Position = _currentProgress;
				}
			}
		}


	}
}
