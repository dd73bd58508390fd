/*
 * Runs a network task on a background thread and hands its outcome to a caller that polls Process.
 * The worker only sets fields (isSucc, responseException, closeLoad). Process reads them later to
 * run the success callback, open error dialogs and close the loading view. Connection errors get a
 * retry dialog that reconnects or logs in again before re-running the original task. Cancelling
 * that dialog returns to the login scene.
 */
using System;
using System.Threading;
using UnityEngine;

public class NetThreadProcessor  {
	public bool isSucc = false;
	public bool closeLoad = false;
	public SuccProcess succProcess;
	public ThreadProcess threadProcess;
	public ResponseException responseException;
	public Load load;
	public Dialog dialog;
	public DialogProcess dialogProcess;
	public DialogCancelProcess dialogCancelProcess;
	
	public DialogNetProcess dialogNetProcess;
	/// <summary>
	/// Default cancel action for the network-error dialog: go back to the login scene, log out,
	/// clear the player and close every connection.
	/// </summary>
	public DialogNetCancelProcess dialogNetCancelProcess = delegate {
		LevelMgr.Instance.LoadLevelByLoading("LoginScene");
		AndroidUtil.logout();
		Player.Instance.Clear();
		NetworkCommunicationMgr.INSTANCE.Clear();
	};

	/// <summary>
	/// The value 1 selects reconnecting the socket and 2 selects logging in again, inside the retry
	/// wrapper.
	/// </summary>
	private int netErrorType;
	private DateTime startTime;
	private int loadDelaySecond;

	public void Process() {
		if (responseException != null && dialog != null) {
			// Negative codes come from NetworkCommunication (-1 from connect, -2 from send). These
			// and 1006 take the retry path below.
			if (responseException.ErrorCode < 0 || responseException.ErrorCode == 1006) {
				// Kept per error (not per processor), so a 1006 after a reconnect leads to a login.
				netErrorType = responseException.ErrorCode < 0 ? 1 : 2;
				if (dialogNetProcess == null) {
					// Keeps the original work and runs it again after reconnecting or
					// re-logging in; each retry wraps that work once.
					ThreadProcess oldThreadProcess = threadProcess;
					dialogNetProcess = delegate {
						NetworkCommunication network = NetworkCommunicationMgr.INSTANCE.GetNetworkCommunication(SERVER.GameServer);
						threadProcess = delegate {
							if (netErrorType == 1) {
								network.CloseConnectAndThread();
								network.ReConnectAndStartThread();
							}
							else {
								Player player = Player.Instance;
								player.GetPlayerDao().Login(player);
								
								
                                // After login this waits up to 10000 ms for a LOADFRIENDS push,
                                // and the package it returns is dropped.
                                NetworkCommunicationMgr.INSTANCE.GetServerPushDataPackage(
                                               "LOADFRIENDS", 10000);
							}
							oldThreadProcess();
						};
						// The retry reuses the delay from the last OpenLoad call.
						OpenLoadAndStartThread(loadDelaySecond);
					};
				}
                dialog.Open(ResourcesMgr.Instance.GetErrorMsg(-100, string.Empty),
								() => {
						dialogNetProcess();
					}, () => {
						dialogNetCancelProcess();
					});
				responseException = null;
				// Returning here leaves isSucc and closeLoad to be handled by a later Process
				// call.
				return;
			}

			// The four branches pass only the callbacks that are set, which gives the dialog one
			// or two buttons.
			if (dialogProcess == null && dialogCancelProcess == null) {
                dialog.OpenSingle(responseException);
			}
			else if (dialogProcess == null && dialogCancelProcess != null) {
                dialog.Open(responseException, null,
					() => {
						dialogCancelProcess();
                    });
			}
			else if (dialogProcess != null && dialogCancelProcess == null) {
                dialog.Open(responseException, () => {
						dialogProcess();
                    }, null);
			}
			else {
                dialog.Open(responseException,
					() => {
						dialogProcess();
					},
					() => {
						dialogCancelProcess();
					}
				);
			}
			responseException = null;
		}
		if (isSucc) {
			if (succProcess != null) {
				succProcess();
			}
			isSucc = false;
		}
		if (closeLoad) {
			CloseLoad();
			closeLoad = false;
		}
	}

	public void StartThread() {
        // The worker writes these fields and Process reads them without locking. closeLoad is set
        // last, in finally, whatever the outcome.
        Thread thread = new Thread(new ThreadStart(() => {
			try {
				startTime = DateTime.Now;
				threadProcess();
				isSucc = true;
			}
			catch (ResponseException e) {
                Debugger.Log("ResponseException: " + e.ErrorCode);
				responseException = e;
			}
			catch (Exception e) {
                // Errors other than ResponseException are only logged, so Process shows no dialog
                // and just closes the load view.
                Debugger.Log("NetThreadProcessor has Exception: " + e.Message + "," + e.Source + "," + e.StackTrace);
			}
			finally {
				closeLoad = true;
			}
        }));
        thread.IsBackground = true;
        thread.Start();
    }

	public delegate void ThreadProcess();
	public delegate void SuccProcess();

	public delegate void DialogProcess();
	public delegate void DialogCancelProcess();

	public delegate void DialogNetProcess();
	public delegate void DialogNetCancelProcess();
	
	public void OpenLoad(int second) {
		loadDelaySecond = second;
		if (load != null) {
			load.Open(second);
		}
	}
	
	public void OpenLoad() {
		OpenLoad(1);
	}

	public void CloseLoad() {
		if (load != null) {
			load.Close();
		}
	}
	
	public void OpenLoadAndStartThread() {
		OpenLoadAndStartThread(1);
	}

	public void OpenLoadAndStartThread(int second) {
		OpenLoad(second);
		StartThread();
	}
}
