/*
 * Tracks one operation's lifecycle and progress, reporting it through events. Start must come
 * before Finish, and each may run only once. Finish raises Finished and then pushes progress up to
 * ActionSize, which can raise one last ProgressChanged. Subclasses advance progress through the
 * protected CurrentProgress setter, which only moves forward and never past ActionSize.
 */
using System;

namespace dalraRa.BACommon.Utilities.ProgressHelper {
    /// <summary>
    /// низкоуровневый класс, обеспечивающий логику сигнализации о ходе выполнения
    /// отдельной операции 
    /// </summary>
    internal abstract class BaseAction : IAction {
        private readonly string _name;
        private bool _wasStarted;
        private bool _wasFinished;
        private bool _wasSizeInitialized;
        /// <summary>
        /// Defaults to 0, so until it is set, any attempt to advance progress above 0 throws as out
        /// of bounds.
        /// </summary>
        private int _actionSize;
        private int _currentProgress;
        public event ActionStarted Started;
        public event ActionFinished Finished;
        public event ActionProgressChanged ProgressChanged;

        public BaseAction(string name) {
            _name = name;
        }

        /// <summary> абстрактная операция нам неизвестна, однако мы знаем в итоге
        /// какое целое значение должна примать ActionSize
        /// </summary>
        public int ActionSize {
            get { return _actionSize; }
            set {
                if (!_wasSizeInitialized) {
                    _actionSize = value;
                }
                else {
                    throw new Exception("Action size was already initializzed");
                }
            }
        }

        public virtual void Start() {
            // The started flag is never cleared, so even a finished action cannot be started
            // again.
            if (_wasStarted) throw new Exception("You can't start one action several times");
            _wasStarted = true;
            if (Started != null) Started(this, EventArgs.Empty);
        }

        public virtual void Finish() {
            if (_wasStarted) {
                if (_wasFinished) throw new Exception("You can't finish one action several times");
                _wasFinished = true;
                if (Finished != null) Finished(this, EventArgs.Empty);
                // This runs after Finished is raised, so Finished handlers still see the old
                // progress. A ProgressChanged follows them unless progress already equals
                // ActionSize.
                CurrentProgress = ActionSize;
            }
            else {
                throw new Exception("You can't finish action before starting it");
            }
        }

        /// <summary>
        /// название операции
        /// </summary>
        public string Name {
            get { return _name; }
        }

        /// <summary>как далеко мы ушли
        /// </summary>
        public int CurrentProgress {
            get { return _currentProgress; }
            protected set {
                if (value < CurrentProgress) {
                    throw new Exception("We can't progress back");
                }
                if (value > ActionSize) {
                    throw new Exception("We can't progress out of bounds");
                }
                // Setting the current value again is a silent no-op that raises no event.
                if (value > CurrentProgress) {
                    // The event is raised before the field is updated, so handlers reading
                    // CurrentProgress see the old value. For example, going from 3 to 7 with size
                    // 10 sends (3, 7) and then stores 7, while 12 would throw above.
                    if (ProgressChanged != null) ProgressChanged(this, new ProgressChangedEventArgs(CurrentProgress, value));
                    _currentProgress = value;
                }
            }
        }
    }
}
