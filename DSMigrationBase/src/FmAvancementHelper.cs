/*
 * Runs a migration job on a BackgroundWorker while a modal progress window blocks the parent form.
 * The constructor builds the window and wires the worker events; Execute shows it, and the job
 * starts once the window is visible. The job reports through SetAvancement, which marshals to the
 * UI thread and returns false on cancel or timeout. Normal completion or a failure closes the
 * window, so ShowDialog returns, and Dispose releases the window and worker afterwards.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

namespace DSMigrationBase
{
    public class FmAvancementHelper : IDisposable
    {
        BackgroundWorker _bw = new BackgroundWorker();

        public Form Parent
        {
            get {
                return _parent;
            }
        }

        /// <summary>
        /// The job receives this helper so it can call SetAvancement and read Parent.
        /// </summary>
        public delegate void TargetWithArgsDelegate(FmAvancementHelper bwHelper, IMigrationInfos infos, bool debug, bool silencieux);
        TargetWithArgsDelegate _targetWithArgs;

        IMigrationInfos _infos;
        bool _debug;
        Form _parent;
        FmAvancement _waitingBox;
        /// <summary>
        /// Written on the worker thread when the job throws and read by Execute after ShowDialog
        /// returns.
        /// </summary>
        Exception _jobError;

        delegate void _doCloseWaitingBoxDelegate();
        delegate bool _setAvancementDelegate(string etape, string contenu, int position);

        _doCloseWaitingBoxDelegate _doCloseWaitingBox;
        _setAvancementDelegate _doSetAvancement;

        /// <summary>
        /// parent must not be null; the wait cursor set here is cleared when the window closes or
        /// on a progress update.
        /// </summary>
        public FmAvancementHelper(Form parent, TargetWithArgsDelegate targetWithArgs, IMigrationInfos infos, bool debug)
        {
            this._parent = parent;
            this._parent.UseWaitCursor = true;
            this._waitingBox = new FmAvancement();
            this._waitingBox.Owner = this._parent;
            this._targetWithArgs = targetWithArgs;
            this._infos = infos;
            this._debug = debug;
            this._bw.WorkerReportsProgress = true;
            this._bw.DoWork += new DoWorkEventHandler(_runJob);
            this._bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_jobCompleted);
        }

        private void _closeWaitingBox()
        {
            if (_waitingBox == null)
            {
                return;
            }

            // From the worker thread the method re-enters itself through a synchronous Invoke, so
            // Close runs on the UI thread.
            if (_waitingBox.InvokeRequired)
            {
                _doCloseWaitingBox = new _doCloseWaitingBoxDelegate(_closeWaitingBox);
                _waitingBox.Invoke(_doCloseWaitingBox);
            }
            else
            {
                if (_waitingBox != null && !_waitingBox.IsDisposed)
                {
                    _waitingBox.Close();
                }
                _parent.UseWaitCursor = false;
            }
        }

        private void _runJob(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The job always runs with silencieux set to false.
                if (_targetWithArgs != null)
                    _targetWithArgs(this, _infos, _debug, false /*Pas d'assistant de migration en mode silencieux*/);
            }
            catch (Exception ex)
            {
                // The window is closed before rethrowing so the modal ShowDialog returns and the
                // UI is not left blocked; Execute then rethrows the error to its caller.
                _jobError = ex;
                _closeWaitingBox();
                e.Cancel = true;
                throw ex;
            }
        }

        /// <summary>
        /// Raised after the job ends, including when it threw, so the window closes in either case.
        /// </summary>
        private void _jobCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _closeWaitingBox();
        }

        public bool SetAvancement(string etape, string contenu, int position)
        {
            if (_waitingBox == null) return false;
            // A call from the worker thread is queued on the UI thread and the recursive call does
            // the real update.
            if (_waitingBox.InvokeRequired)
            {
                this._doSetAvancement = new _setAvancementDelegate(this.SetAvancement);
                IAsyncResult iar = _waitingBox.BeginInvoke(_doSetAvancement, etape, contenu, position);
                // The worker waits at most 3000 ms; if the UI thread has not answered by then,
                // control falls to the final return false, the same value as a cancel.
                if (iar.AsyncWaitHandle.WaitOne(3000, false))
                {
                    return (bool)_waitingBox.EndInvoke(iar);
                }
            }
            else
            {
                bool r = false;
                if (_waitingBox != null && !_waitingBox.IsDisposed)
                {
                    r = _waitingBox.SetAvancement(etape, contenu, position);
                }
                // Each update on the UI thread also clears the parent's wait cursor.
                _parent.UseWaitCursor = false;
                return r;
            }
            // Reached only after the 3-second wait times out.
            return false;
        }

        public void Execute()
        {
            try
            {
                // The job starts once the window is shown, so its message boxes open after the
                // modal loop has started and stay usable.
                _waitingBox.Shown += (sender, e) => _bw.RunWorkerAsync(_infos);
                // Blocks until the window is closed by _closeWaitingBox.
                _waitingBox.ShowDialog();
                if (_jobError != null)
                    throw _jobError;
            }
            catch (Exception ex)
            {
                // The window is closed here as well before the error goes on to the caller.
                this._waitingBox.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Meant to be called after Execute; it disposes the window and worker even if the job is
        /// still running.
        /// </summary>
        public void Dispose()
        {
            _targetWithArgs = null;
            _doSetAvancement = null;
            _waitingBox.Dispose();
            _bw.Dispose();
        }
    }
}
