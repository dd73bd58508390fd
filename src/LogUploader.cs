using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LogUploader : MonoBehaviour
{
	/// <summary>
	/// Static, so across scene loads only the first instance survives. Later copies destroy
	/// themselves.
	/// </summary>
	private static bool isStarted = false;

	private void Start() {
		if (!isStarted) {
			DontDestroyOnLoad(gameObject);
			isStarted = true;
			StartCoroutine(Schedule());
		}
		else {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Waits 5 seconds before each upload attempt. Every outcome of Upload that reaches the server
	/// call reschedules the next one.
	/// </summary>
	IEnumerator Schedule() {
		yield return new WaitForSeconds(5);
		Upload();
	}

	public void Upload() {
		// With no player id, or no log file yet, it looks again at the next round.
		if (Player.Instance.Id == null || !File.Exists(LogFactory.logPath)) {
			StartCoroutine(Schedule());
		}
		if (Player.Instance.Id != null) {
			if (File.Exists(LogFactory.logPath)) {
				string[] lines = File.ReadAllLines(LogFactory.logPath);
				if (lines.Length == 0) {
					StartCoroutine(Schedule());
					return;
				}
				string str = string.Empty;
				int index = 0;
				// Sends at most 300 lines per request. index ends at the last line sent, e.g. 450
				// lines leave index 299 and 150 lines for the next round.
				for (int i = 0; i < lines.Length && i < 300; ++i) {
                    Debugger.Log(lines[i]);
					str += lines[i];
					str += "\n";
					index = i;
				}
				Map<object, object> p = new Map<object, object>();
				p.Put("log", str);
				CommandExecutor.Execute(CommandConstants.LOGNEW, p,
				                        delegate(int seq) {
					// Only on success is the sent prefix dropped from the file. Failure and error
					// leave it for a retry. The file is read again, so lines written meanwhile stay.
					lines = File.ReadAllLines(LogFactory.logPath);
					if (index < lines.Length - 1) {
                        string[] newLines = new String[lines.Length - (index + 1)];
						Array.Copy(lines, index + 1, newLines, 0, newLines.Length);
						File.WriteAllLines(LogFactory.logPath, newLines);
					}
					else {
						File.WriteAllText(LogFactory.logPath, string.Empty);
					}
					StartCoroutine(Schedule());
				},
				                        delegate(int seq) {
					StartCoroutine(Schedule());
				},
				                        delegate(int seq) {
					StartCoroutine(Schedule());
				});
			}
		}
	}
}
