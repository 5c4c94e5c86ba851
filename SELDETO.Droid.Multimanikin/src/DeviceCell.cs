/*
 * Links one manikin's cell to its live session. On first display it builds view and session
 * helpers for the device and subscribes to their start and end events, which it raises again as
 * SessionStarted and SessionEnded with the cell as the argument. When a session ends it keeps the
 * SessionEvent and builds a score helper on the UI thread. The learner-name and rescuer-name calls
 * go through that helper and return false or null until a score exists.
 */
using System;
using Android.Views;
using SELDETO.Droid.Multimanikin.Fragments;
using SELDETO.Droid.Multimanikin.Helpers;
using SELDETO.PCL.Models;

namespace SELDETO.Droid.Multimanikin
{
    public class DeviceCell
    {
        private readonly DeviceViewHolder _viewHolder;
        private readonly BaseActionBarActivity _mainActivity;
        private readonly AnimationHelper _animationHelper;
        private MultiManikinSessionHelper _sessionHelper;
        private MultiManikinViewHelper _viewHelper;
        private MultiManikinScoreHelper _scoreHelper;

        public DeviceCollection deviceCollection { get; set; }
        public string _deviceName;
        public IndividualSessionStatus SessionStatus { get; set; }
        public bool SessionViewIsActive { get; set; }
        public SessionEvent SessionEvent { get; private set; }

        /// <summary>
        /// Empty default handlers let the cell raise these events without a null check, even when
        /// nothing has subscribed.
        /// </summary>
        public event EventHandler<DeviceCell> SessionEnded = (a, b) => { };
        public event EventHandler<DeviceCell> SessionStarted = (a, b) => { };

        public DeviceCell(DeviceViewHolder viewHolder, BaseActionBarActivity mainActivity, AnimationHelper animationHelper, DeviceCollection deviceCollection)
        {
            _viewHolder = viewHolder;
            _mainActivity = mainActivity;
            _animationHelper = animationHelper;
            this.deviceCollection = deviceCollection;
            // The display name is captured once here. Later ShowLiveCompressionView calls replace
            // deviceCollection but keep this caption.
            _deviceName = deviceCollection.DisplayName;
        }

        public void ShowLiveCompressionView(DeviceCollection deviceCollection, bool isReset)
        {
            this.deviceCollection = deviceCollection;
            _viewHolder.Caption.Text = _deviceName;
            // The reset path reuses the helpers built by the first non-reset call, so the
            // SessionStarted, SessionEnded and EndSessionManual subscriptions below are made only
            // once. A reset before any non-reset call would find both helpers null.
            if (isReset)
            {
                _viewHelper.InitializeVisibilityStates();
                _sessionHelper.ResetSession();
                _sessionHelper.AttachEventhandlers();
                // The task is discarded, so this method returns before the session restart
                // finishes.
                _ = _sessionHelper.Reset_TrySession();
                return;
            }

            // First display: new helpers are built for this device, and the session helper's
            // events are wired to this cell before it is initialised and writes descriptors.
            _viewHelper = new MultiManikinViewHelper(_viewHolder, _mainActivity, _animationHelper, _deviceName, deviceCollection);
            _sessionHelper = new MultiManikinSessionHelper(deviceCollection);
            _sessionHelper.SessionStarted += OnSessionStarted;
            _sessionHelper.SessionEnded += OnSessionEnded;
            _sessionHelper.EndSessionManual += (sender, e) => EndSession();
            _sessionHelper.InitializeMultiManikinSessionHelper(_viewHolder, _mainActivity, _animationHelper, deviceCollection.Device.ID);
            _sessionHelper.WriteDescriptors();
        }

        private void OnSessionStarted(object sender, SessionEvent e)
        {
            SessionStatus = IndividualSessionStatus.Running;
            SessionStarted(this, this);
        }

        /// <summary>
        /// Status and SessionEvent are set on the calling thread. The score view is built and
        /// SessionEnded is raised on the UI thread because both touch views.
        /// </summary>
        private void OnSessionEnded(object sender, SessionEvent e)
        {
            SessionStatus = IndividualSessionStatus.Ended;
            SessionEvent = e;
            _mainActivity.RunOnUiThread(() =>
            {
                _scoreHelper = new MultiManikinScoreHelper(e, _viewHolder, deviceCollection, _deviceName, _mainActivity);
                _viewHolder._scoreViewFront.Visibility = ViewStates.Visible;
                SessionEnded(this, this);
            });
        }

        public void EndSession()
        {
            _sessionHelper.EndSession();
        }

        public void SetToConfigState()
        {
            _sessionHelper.SetToConfigState();
        }

        /// <summary>
        /// Clears the finished result and rebuilds the live view through the reset path, so the
        /// score helper stays null until the next session ends.
        /// </summary>
        public void Reset()
        {
            SessionStatus = IndividualSessionStatus.WaitingToStart;
            SessionEvent = null;
            _scoreHelper = null;
            ShowLiveCompressionView(deviceCollection, true);
        }

        /// <summary>
        /// Shows a disconnected state on whichever view is current: the score view if a session has
        /// finished, or otherwise a plain score view built just for this.
        /// </summary>
        public void Disconnected()
        {
            _sessionHelper.Finish();
            _mainActivity.RunOnUiThread(() =>
            {
                if (_scoreHelper != null)
                    _scoreHelper.SetAsScoreDisconnected();
                else
                    new SimpleScoreViewHelper(_viewHolder, _mainActivity).SetAsDisconnected();
            });
        }

        /// <summary>
        /// Returns false when no session has ended yet, because there is no score helper to show
        /// names on.
        /// </summary>
        public bool ShowSetLearnerNames(bool setActive)
        {
            return _scoreHelper != null && _scoreHelper.ShowSetLearnerNames(setActive);
        }

        public bool HideSetLearnerNames(bool isShowScore)
        {
            return _scoreHelper != null && _scoreHelper.HideSetLearnerNames(isShowScore);
        }

        public string GetRescuerNameForSave()
        {
            return _scoreHelper?.GetRescuerNameForSave();
        }

        public void SetRescuerName(string rescuerName)
        {
            _scoreHelper?.SetRescuerName(rescuerName);
        }

        public string GetManikinName()
        {
            return _scoreHelper?.GetManikinName();
        }

        public void ClearResuerName()
        {
            _scoreHelper?.clearResucerName();
        }
    }
}
