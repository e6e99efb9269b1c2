/*
 * Shows Unity log messages in an on-screen scroll view and can append them to a file. log is
 * hooked to the threaded log event and may run on any thread. It only formats the text, queues a
 * task and writes the file; Update then runs the queued tasks on the main thread, where addLogText
 * builds the UI entries. The oldest entries are dropped once the total exceeds the content height.
 * A three-finger vertical swipe toggles the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class LogScrollView : MonoBehaviour {

	public ScrollRect m_logScrollView = null;

	public RectTransform m_viewportRectTran = null;
	public RectTransform m_contentRectTran = null;

	public Text m_logTextTemp;
	public Button m_clearBtn;

	public bool m_isWriteLogToFile = false;
	public bool m_isTrace = false;

	public Color m_logNormalCol = Color.green;
	public Color m_logWarningCol = Color.yellow;
	public Color m_logErrorCol = Color.red;

	private RectTransform m_logTextTempRectTran = null;

	/// <summary>
	/// Wraps one created log Text; the list of these holds the entries oldest first.
	/// </summary>
	private class TextAndLineCount {
		public Text m_text;
	}
	private List<TextAndLineCount> m_logTextLineCountList = new List<TextAndLineCount>();

	/// <summary>
	/// Static, so one file writer is shared by all instances; only the first Start opens it and any
	/// OnDestroy closes it. It is synchronized, since log may run on several threads at once.
	/// </summary>
	private static TextWriter sm_fileWriter = null;
	/// <summary>
	/// Set while log warns that the writer is missing; the warning comes back through log, which
	/// then does not warn again.
	/// </summary>
	[System.ThreadStatic]
	private static bool sm_isWarning;

	private class LogTypeAndStr {
		public LogType m_logType = LogType.Log;
		public string m_str = string.Empty;
	}

	/// <summary>
	/// A queue of callbacks and their arguments, filled from logging threads and drained in Update.
	/// The lock keeps appending and draining from overlapping.
	/// </summary>
	private class TaskSet {
		public delegate void TaskFunc(object param);
		public class TaskAndFunc {
			public TaskFunc m_taskFunc;
			public object m_param;

			public TaskAndFunc(TaskFunc func, object param) {
				m_taskFunc = func;
				m_param = param;
			}

			public void execute() {
				m_taskFunc(m_param);
			}
		}

		private List<TaskAndFunc> m_taskList = new List<TaskAndFunc>();

		public void appendTask(TaskAndFunc taf) {
			lock (m_taskList) {
				m_taskList.Add(taf);
			}
		}
		/// <summary>
		/// Runs every queued task while holding the lock. Appends from other threads wait until the
		/// batch finishes, and their tasks run on a later call.
		/// </summary>
		public void taskProcess() {
			lock (m_taskList) {
				if (m_taskList.Count > 0) {
					for (int i = 0; i < m_taskList.Count; i++) {
						m_taskList[i].execute();
					}
					m_taskList.Clear();
				}
			}
		}
	}
	private TaskSet m_taskSet = new TaskSet();

	private void log(string cond, string trace, LogType lt) {
		// The text is the log type and " : ", then the stack trace and a newline when m_isTrace is
		// set, then the message and a newline.
		string str = lt.ToString() + " : ";
		if (m_isTrace) {
			str = str + trace + "\n";
		}
		str = str + cond + "\n";

		LogTypeAndStr lts = new LogTypeAndStr();
		lts.m_logType = lt;
		lts.m_str = str;

		TaskSet.TaskAndFunc taf = new TaskSet.TaskAndFunc(addLogText, lts);

		m_taskSet.appendTask(taf);

		if (m_isWriteLogToFile) {
			if (sm_fileWriter != null) { 
				sm_fileWriter.WriteLine(str);
				sm_fileWriter.Flush();
			} else if (!sm_isWarning) {
				sm_isWarning = true;
				Debug.LogWarning("sm_fileWriter != null");
				sm_isWarning = false;
			}
		}
	}

	private void addLogText(object param) {
		LogTypeAndStr lts = (LogTypeAndStr)param;

		// Each entry is a copy of the hidden template, given the template's parent, position,
		// width and scale. It is then resized to its text's preferred height.
		GameObject textObj = Object.Instantiate(this.m_logTextTemp.gameObject);
		textObj.SetActive(true);
		RectTransform textObjRectTran = textObj.GetComponent<RectTransform>();
		Text textObjText = textObj.GetComponent<Text>();

		textObjText.text = lts.m_str;

		textObjRectTran.SetParent(this.m_logTextTempRectTran.parent);
		textObjRectTran.localPosition = m_logTextTempRectTran.localPosition;
		textObjRectTran.sizeDelta = m_logTextTempRectTran.sizeDelta;
		textObjRectTran.localScale = m_logTextTempRectTran.localScale;

		Vector2 size = textObjRectTran.sizeDelta;
		size.y = textObjText.preferredHeight;
		textObjRectTran.sizeDelta = size;

		if (m_logTextLineCountList.Count > 0) {
			TextAndLineCount tlc = m_logTextLineCountList[m_logTextLineCountList.Count - 1];
			RectTransform lastTextObjRectTran = tlc.m_text.gameObject.GetComponent<RectTransform>();
			// Stacks the entry directly below the previous one: if the last entry sits at y = -40
			// with height 30, this one goes to y = -70.
			textObjRectTran.localPosition = lastTextObjRectTran.localPosition - new Vector3(0, lastTextObjRectTran.sizeDelta.y, 0);
		}

		TextAndLineCount newTextAndLineCount = new TextAndLineCount();
		newTextAndLineCount.m_text = textObjText;

		m_logTextLineCountList.Add(newTextAndLineCount);


		switch (lts.m_logType) {
			case LogType.Error:
				textObjText.color = m_logErrorCol;
				break;
			case LogType.Exception:
				textObjText.color = m_logErrorCol;
				break;
			case LogType.Log:
				textObjText.color = m_logNormalCol;
				break;
			case LogType.Warning:
				textObjText.color = m_logWarningCol;
				break;
		}
		

		// The sum of all entry heights decides how many old entries must be dropped to fit the
		// content rect.
		float totalHeight = 0.0f;
		for (int i = 0; i < m_logTextLineCountList.Count; i++) {
			TextAndLineCount tlc = m_logTextLineCountList[i];
			RectTransform rt = tlc.m_text.gameObject.GetComponent<RectTransform>();
			totalHeight += rt.sizeDelta.y;
		}

		// Removes the oldest entry and moves the rest up by its height until the total fits. If
		// the list empties while the total still exceeds the content height, it logs an error and
		// stops.
		while (totalHeight > m_contentRectTran.rect.height) {
			if (m_logTextLineCountList.Count == 0) {
				Debug.LogError("m_logTextLineCountList.Count == 0");
				return;
			}
			TextAndLineCount tlc = m_logTextLineCountList[0];
			float height = tlc.m_text.gameObject.GetComponent<RectTransform>().sizeDelta.y;
			totalHeight -= height;
			Destroy(tlc.m_text.gameObject);
			m_logTextLineCountList.RemoveAt(0);

			for (int i = 0; i < m_logTextLineCountList.Count; i++) {
				TextAndLineCount it = m_logTextLineCountList[i];
				it.m_text.transform.localPosition += new Vector3(0, height, 0);
			}
		}

		if (totalHeight > m_viewportRectTran.rect.height) {
			// Auto-scroll is skipped while the left mouse button is held.
			if (!Input.GetMouseButton(0)) {
				float viewH = m_viewportRectTran.rect.height;
				float contentH = m_contentRectTran.rect.height;
				float centH = totalHeight;

				if (contentH > viewH) {
					// Scrolls so the newest entry sits at the bottom of the viewport. For example,
					// with view 200, content 600 and entries 400, posy = 200/400 = 0.5 and
					// normalized y = 0.5, since y = 1 is the top.
					float posy = (centH - viewH) / (contentH - viewH);
					Vector2 pos = m_logScrollView.normalizedPosition;
					pos.y = 1 - posy;
					m_logScrollView.normalizedPosition = pos;
				}
			}
		}
	}

	private void clearBtn() {
		foreach (var lt in m_logTextLineCountList) {
			lt.m_text.gameObject.transform.SetParent(null);
			Destroy(lt.m_text.gameObject);
		}
		m_logTextLineCountList.Clear();
		m_logScrollView.normalizedPosition = new Vector2(0, 1);
	}

	private class TouchInfo {
		public Touch m_touch;
		public Vector2 m_beganPos = Vector2.zero;
		public Vector2 m_dragVec = Vector2.zero;

		public TouchInfo(Touch t) {
			m_touch = t;
		}
	}

	private Dictionary<int, TouchInfo> m_touchDict = new Dictionary<int, TouchInfo>();
	private void showScrollViewSwitchCtrl() {
		touchProcess();
	}
	private void touchProcess() {
		// Records each finger's drag relative to where it began; fingers are forgotten when they
		// end or are cancelled.
		if (Input.touchCount >= 0) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Began) {
					TouchInfo ti = new TouchInfo(t);
					ti.m_beganPos = t.position;
					m_touchDict[t.fingerId] = ti;
				} else if (t.phase == TouchPhase.Moved) {
					if (m_touchDict.ContainsKey(t.fingerId)) {
						TouchInfo ti = m_touchDict[t.fingerId];
						ti.m_touch = t;
						ti.m_dragVec = t.position - ti.m_beganPos;
					}
				} else if (t.phase == TouchPhase.Stationary) {
					
				} else if (t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended) {
					if (m_touchDict.ContainsKey(t.fingerId)) {
						m_touchDict.Remove(t.fingerId);
					}
				}
			}

			int moveNum = 0;

			foreach (var ti in m_touchDict) {
				// A finger counts when its vertical drag exceeds a third of the screen height,
				// computed with integer division. On a 1920-pixel-high screen that means more than
				// 640 pixels.
				if (Mathf.Abs(ti.Value.m_dragVec.y) > Screen.height / 3) {
					moveNum++;
				}
			}

			// Three or more such fingers toggle the view. Clearing the dictionary means the
			// gesture needs fresh touches before it can toggle again.
			if (moveNum >= 3) {
				m_logScrollView.gameObject.SetActive(!m_logScrollView.gameObject.activeInHierarchy);
				m_touchDict.Clear();
				if (m_logScrollView.gameObject.activeInHierarchy) {
					Debug.Log("multiplate touch satisfy, open log view");
				} else {
					Debug.Log("multiplate touch satisfy, close log view");
				}
			}
		}
	}

	void Awake() {
		// The template stays hidden; only its copies are shown.
		this.m_logTextTemp.gameObject.SetActive(false);
		m_logTextTempRectTran = this.m_logTextTemp.GetComponent<RectTransform>();
	}

	// Use this for initialization
	void Start() {
		// The threaded event delivers messages from any thread, which is why log does no UI work
		// itself.
		Application.logMessageReceivedThreaded += log;

		string fileName = Application.persistentDataPath + "/" + Application.productName + "_log.txt";
		if (sm_fileWriter == null) {
			// Opens the file in append mode with read/write sharing, under the persistent data
			// path and named after the product.
			FileStream fliestream= new FileStream (fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
			sm_fileWriter = TextWriter.Synchronized(new StreamWriter(fliestream, Encoding.UTF8));
		} else {
			Debug.LogError("创建日志文件失败");
		}
		

		m_clearBtn.onClick.AddListener(clearBtn);
		m_logScrollView.normalizedPosition = new Vector2(0, 1);
	}

	void Update() {
		showScrollViewSwitchCtrl();

		m_taskSet.taskProcess();
	}

	void OnDestroy() {
		// Unsubscribing stops log from being called for this destroyed component before the shared
		// writer is closed.
		Application.logMessageReceivedThreaded -= log;

		if (sm_fileWriter != null) {
			sm_fileWriter.Close();
			sm_fileWriter.Dispose();
			sm_fileWriter = null;
		}
	}

	void OnApplicationQuit() {
	}
}
