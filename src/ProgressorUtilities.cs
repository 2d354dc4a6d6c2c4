using System;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.SystemUI;

namespace dalraRa.Common
{
    /// <summary>
    /// Static utility class to help working with ESRI progress tracking
    /// </summary>
    public class ProgressorUtilities
    {
        /// <summary>
        /// Sets progress Message from sting message
        /// </summary>
        public static void SetMessage(ITrackCancel trackCancel, string message)
        {
            if (trackCancel != null)
            {
                if (trackCancel.Progressor != null)
                {
					// The message text is passed through RMW.ReplaceCustAndStoreToAlias before
					// display.
					string customizedMessage = RMW.ReplaceCustAndStoreToAlias(message);
                    IProgressor progressor = trackCancel.Progressor;
					// A failure to set the message text is swallowed so that progress display
					// never stops the job.
					try
					{
						progressor.Message = customizedMessage;
					}
					catch 
					{
					}
                }
            }

        }

        /// <summary>
        /// sets Step progressor parameters
        /// </summary>
        /// <param name="trackCancel"></param>
        public static void SetRange(ITrackCancel trackCancel, int minRange, int maxRange, int stepValue)
        {
            if (trackCancel != null)
            {
                IStepProgressor sp = trackCancel.Progressor as IStepProgressor;
                if (sp != null)
                {
                    sp.MinRange = minRange;
                    sp.MaxRange = maxRange;
                    sp.StepValue = stepValue;
                }
            }
        }


        /// <summary>
        /// Sets Step progressor range
        /// </summary>
        /// <param name="trackCancel"></param>
        public static void SetRange(ITrackCancel trackCancel, int minRange, int maxRange)
        {
            if (trackCancel != null)
            {
                IStepProgressor sp = trackCancel.Progressor as IStepProgressor;
                if (sp != null)
                {
                    sp.MinRange = minRange;
                    sp.MaxRange = maxRange;
                }
            }
        }


        /// <summary>
        /// Sets progressor range
        /// </summary>
        /// <param name="progressor"></param>
        public static void SetRange(IProgressor progressor, int minRange, int maxRange)
        {
            if (progressor != null)
            {
                IStepProgressor sp = progressor as IStepProgressor;
                if (sp != null)
                {
                    sp.MinRange = minRange;
                    sp.MaxRange = maxRange;
                }
            }
        }


        /// <summary>
        /// Step the Step progressor with cancel check before step
        /// </summary>
        /// <param name="trackCancel"></param>
        public static void DoStep(ITrackCancel trackCancel)
        {
            DoStepWithCheckCancel(trackCancel);
        }

        /// <summary>
        /// Step the Step progressor with setting message and cancel check before step
        /// </summary>
        /// <param name="trackCancel"></param>
        /// <param name="strMessage"></param>		
        public static void DoStep(ITrackCancel trackCancel, string strMessage)
        {
            SetMessage(trackCancel, strMessage);
            DoStep(trackCancel);
        }


        /// <summary>
        /// Step the Step progressor with cancel check before step
        /// </summary>
        /// <param name="trackCancel"></param>
        public static void DoStepWithCheckCancel(ITrackCancel trackCancel)
        {
            // A null track cancel means no progress display and no cancellation, so stepping
            // silently does nothing.
            if (trackCancel == null) return;
            CheckCancel(trackCancel);
            IStepProgressor sp = trackCancel.Progressor as IStepProgressor;
            if (sp != null)
            {
                sp.Step();
            }
        }


        /// <summary>
        /// Step the Step progressor with setting message and cancel check before step
        /// </summary>
        /// <param name="trackCancel"></param>
        /// <param name="strMessage"></param>		
        public static void DoStepWithCheckCancel(ITrackCancel trackCancel, string strMessage)
        {
            // The cancel check runs here and again inside DoStep, so a cancel is seen even before
            // the message is changed.
            CheckCancel(trackCancel);
            DoStep(trackCancel, strMessage);
        }


        /// <summary>
        /// rate represents actual progress - a number between 0 and 1
        /// </summary>
        /// <param name="trackCancel"></param>
        /// <param name="rate"></param>
        public static void SetRelativePosition(ITrackCancel trackCancel, double rate)
        {
            if (trackCancel != null)
            {
                IStepProgressor sp = trackCancel.Progressor as IStepProgressor;
                if (sp != null)
                {
                    // The position lies the fraction of the range past MinRange; e.g. a 100 to 300
                    // range and rate 0.25 give position 150.
                    sp.Position = sp.MinRange + (int)Math.Round((sp.MaxRange - sp.MinRange) * rate);
                }
            }
        }


        /// <summary>
        /// set true value of actual progress
        /// </summary>
        /// <param name="trackCancel"></param>
        /// <param name="position"></param>
        public static void SetPosition(ITrackCancel trackCancel, int position)
        {
            if (trackCancel != null)
            {
                IStepProgressor sp = trackCancel.Progressor as IStepProgressor;
                if (sp != null)
                {
                    sp.Position = position;
                }
            }
        }



        /// <summary>
        /// Check if TrackCancel was canceled.  If so, hide progressor if sp type specified, and return true
        /// if TrackCancel was not canceled then then return false
        /// </summary>
        /// <param name="trackCancel"></param>
        /// <returns></returns>
        [Obsolete("Use method CheckCancel()")]
        public static bool CheckCancelState(ITrackCancel trackCancel)
        {
            if (trackCancel != null)
            {
                // Continue() returning false means the user cancelled; unlike CheckCancel this
                // hides the progressor and returns true instead of throwing.
                bool result = !trackCancel.Continue();
                if (result)
                {
                    HideProgressor(trackCancel);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Method for stopping analysis, if user pushes "Cancel" button
        /// </summary>
        /// <param name="trackCancel"></param>
        public static void TrackCancel(ITrackCancel trackCancel)
        {
            if (trackCancel != null)
            {
                if (!trackCancel.Continue()) throw new CancelException();
            }
        }

        /// <summary>
        /// Check if TrackCancel was canceled.  If so, throw a CancelException and hide the progressor.  If false, re-display 
        /// (in case it was hidden) the ArcMap Progressor.
        /// </summary>
        /// <param name="trackCancel"></param>
        /// <returns></returns>
        public static void CheckCancel(ITrackCancel trackCancel)
        {
            if (trackCancel == null) return;

            IStepProgressor sp = trackCancel.Progressor as IStepProgressor;

            // A user cancel is raised as CancelException, so callers must catch it to stop the job
            // cleanly.
            if (trackCancel != null && !trackCancel.Continue())
            {
                throw new CancelException();
            }
            else
                if (sp != null)
                {
                    // Writing the position back to itself refreshes the progressor without moving
                    // it.
                    sp.Position = sp.Position;
                }
        }

        /// <summary>
        /// Force the progressor to show.  Useful for after waiting for a while to make it stay shown the whole time
        /// /// </summary>
        /// <param name="trackCancel"></param>
        public static void ShowProgressor(ITrackCancel trackCancel)
        {
            if (trackCancel == null)
                return;

            IStepProgressor sp = trackCancel.Progressor as IStepProgressor;

            // A progress dialog is shown or hidden as a whole; other step progressors are shown or
            // hidden directly.
            IProgressDialog pDlog = sp as IProgressDialog;
            if (pDlog != null)
                pDlog.ShowDialog();
            else
                if (sp != null)
                    sp.Show();
        }

        /// <summary>
        /// Force the progressor to hide.
        /// /// </summary>
        /// <param name="trackCancel"></param>
        public static void HideProgressor(ITrackCancel trackCancel)
        {
            if (trackCancel == null)
                return;

            IStepProgressor sp = trackCancel.Progressor as IStepProgressor;

            IProgressDialog pDlog = sp as IProgressDialog;
            if (pDlog != null)
                pDlog.HideDialog();
            else
                if (sp != null)
                    sp.Hide();
        }


        public static void CompleteProgressor(ITrackCancel trackCancel)
        {
            if (trackCancel == null)
                return;

            IStepProgressor sp = trackCancel.Progressor as IStepProgressor;
            if (sp == null) return;
            // Jumping to MaxRange fills the bar regardless of how many steps were actually made.
            sp.Position = sp.MaxRange;
        }

        public static ITrackCancel StartPhase(ITrackCancel trackCancel, int min, int max, string messageFormat = null)
        {
            if (trackCancel == null)
                return null;
            // The returned object maps its own progress into the min to max part of the master
            // progressor, so one phase of a job can drive a sub range of the bar.
            BABusinessObjectsLib.PartialProgressorClass partial = new BABusinessObjectsLib.PartialProgressorClass();
            partial.Init(trackCancel);
            partial.MasterMinRange = min;
            partial.MasterMaxRange = max;
            partial.PhasePrefix = messageFormat;
            partial.StartPhase();
            return (ITrackCancel)partial;
        }

    }
}
