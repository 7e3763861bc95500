/*
 * Shows Unity log output in an on-screen panel in debug builds. CustomConsole collects log
 * messages into a shared queue and raises OnMessageEvent; this component subscribes while enabled,
 * keeps the latest queue and, on the main thread, copies it into a pool of Text rows colored by
 * log type while recounting errors, warnings and total logs. A debug button cycles three display
 * states (hidden, log panel, second panel). A clear button empties both the shared queue and the
 * row pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}

public class ConsoleGUI : MonoBehaviour
{
    /// <summary>
    /// When false, EnableConsole returns before subscribing, so no logs are captured or shown.
    /// </summary>
    public bool       IsDebug = true;
    public GameObject txtElementPrefab;

    public Button btnDebug;
    public Button btnClear;

    /// <summary>
    /// ShowHideUIConsole indexes entries 0 and 1, so the list needs at least two panels; Start
    /// hides all of them.
    /// </summary>
    public List<GameObject> panelList;
    public Transform        ContentGrid;
    public Text             txtLog;
    public Text             txtErrors;
    public Text             txtWarns;

    private int     m_AllLogCount;
    private int     m_ErrorCount;
    private int     m_WarnCount;
    /// <summary>
    /// Display state cycled by the debug button: 0 hides every panel, 1 shows panelList[0] with the
    /// log rows, 2 shows panelList[1].
    /// </summary>
    private int     m_iter;
    /// <summary>
    /// Pooled row components reused in order across redraws; rows beyond the current message count
    /// are deactivated rather than destroyed.
    /// </summary>
    private List<Text> m_textList = new List<Text>();
    private List<CustomConsole.Message> m_message = new List<CustomConsole.Message>();

    private static Color COLOR_SYSTEM  = new Color(0.9f, 0.9f, 0.9f, 1f);
    private static Color COLOR_WARNING = new Color(0.9f, 0.9f, 0.4f, 1f);
    private static Color COLOR_ERROR   = new Color(1f, 0.4f, 0.4f, 1f);

    private Queue<CustomConsole.Message> m_lastMessage;

    private bool m_IsClearing;
    /// <summary>
    /// Set from the log callback, which may run off the main thread, and read and reset in Update
    /// on the main thread.
    /// </summary>
    private volatile bool m_redraw;
    private GUIStyle myGUIStyle = new GUIStyle();

    private void Awake()
    {
        // In non-debug builds the console object is destroyed; otherwise it is kept across scene
        // loads.
        if (!Debug.isDebugBuild)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("Console On Start!");

        btnDebug.onClick.AddListener(ShowHideUIConsole);
        btnClear.onClick.AddListener(OnClickClear);

        foreach (var panel in panelList)
        {
            panel.SetActive(false);
        }
    }

    void OnEnable()
    {
        EnableConsole();
    }

    void OnDisable()
    {
        DisableConsole();
    }

    public void EnableConsole()
    {
        if (!IsDebug)
        {
            return;
        }

        CustomConsole.OnMessageEvent += OnMessageRecieve;

        CustomConsole.EnableConsole();
    }

    public void DisableConsole()
    {
        // Unsubscribing comes first, then CustomConsole.DisableConsole, which also empties the
        // shared queue.
        CustomConsole.OnMessageEvent -= OnMessageRecieve;

        CustomConsole.DisableConsole();
    }

    void OnMessageRecieve(Queue<CustomConsole.Message> message)
    {
        // Logs can arrive on any thread, so the latest queue is kept and drawn on the main thread:
        // by Update while state 1 (log panel shown) is on, otherwise when that panel opens.
        m_lastMessage = message;
        if (m_iter != 1)
        {
            return;
        }

        if (m_IsClearing) return;

        m_redraw = true;
    }

    void Update()
    {
        if (m_redraw)
        {
            // Reset before drawing, so a message arriving during FillGrid schedules another pass
            // on the next frame.
            m_redraw = false;
            FillGrid(m_lastMessage);
        }
    }

    private void FillGrid(Queue<CustomConsole.Message> message)
    {
        if (null == message) return;
        // A copy taken under the queue's lock, so logs from other threads don't change it mid-draw.
        Queue<CustomConsole.Message> copy;
        lock (message) copy = new Queue<CustomConsole.Message>(message);
        message = copy;

        // Counters are rebuilt from the copy on each draw, so they cover at most the 500 messages
        // CustomConsole keeps.
        m_AllLogCount = 0;
        m_ErrorCount  = 0;
        m_WarnCount   = 0;

        // Example: with 8 pooled rows and 5 messages, rows 5 to 7 are hidden; with 5 rows and 8
        // messages, the next block instantiates three new rows.
        if (m_textList.Count > message.Count)
        {
            for (int i = message.Count; i < m_textList.Count; i++)
            {
                m_textList[i].gameObject.SetActive(false);
            }
        }

        if (m_textList.Count < message.Count)
        {
            for (int i = m_textList.Count; i < message.Count; i++)
            {
                var textObj = Instantiate(txtElementPrefab);
                var text    = textObj.GetComponent<Text>();
                // Passing false keeps the prefab's local transform values under ContentGrid
                // instead of preserving its world position.
                textObj.transform.SetParent(ContentGrid, false);
                m_textList.Add(text);
            }
        }

        var iter = 0;
        foreach (var msg in message)
        {
            // Rows hidden when the queue was shorter are shown again.
            m_textList[iter].gameObject.SetActive(true);
            m_textList[iter].text =  msg.Log.Trim();
            m_AllLogCount         += 1;

            // Only Error and Warning get their own counter and color; every other log type takes
            // the system color and counts only toward the total.
            switch (msg.Type)
            {
                case LogType.Error:
                    m_ErrorCount += 1;
                    m_textList[iter].color = COLOR_ERROR;
                    break;
                case LogType.Warning:
                    m_WarnCount += 1;
                    m_textList[iter].color = COLOR_WARNING;
                    break;
                default:
                    m_textList[iter].color = COLOR_SYSTEM;
                    break;
            }

            iter++;
        }

        UpdateTexts();
    }

    private void UpdateTexts()
    {
        if (null != txtErrors)
        {
            txtErrors.text = string.Format("Errors: {0}", m_ErrorCount);
        }

        if (null != txtLog)
        {
            txtLog.text = string.Format("Logs: {0}", m_AllLogCount);
        }

        if (null != txtWarns)
        {
            txtWarns.text = string.Format("Warns: {0}", m_WarnCount);
        }
    }

    private void ShowHideUIConsole()
    {
        Debug.Log("Console Show!");

        // Each press moves the state 0 to 1 to 2 and back to 0.
        m_iter += 1;
        m_iter %= 3;

        if (m_iter == 0)
        {
            foreach (var panel in panelList)
            {
                panel.SetActive(false);
            }
        }
        else if (m_iter == 1)
        {
            // Redrawn here because logs that arrived while the panel was hidden only updated
            // m_lastMessage.
            FillGrid(m_lastMessage);
            panelList[0].SetActive(true);
            panelList[1].SetActive(false);
        }
        else
        {
            panelList[0].SetActive(false);
            panelList[1].SetActive(true);
        }
    }

    private void OnClickClear()
    {
        // While set, OnMessageRecieve requests no redraw of the rows being destroyed.
        m_IsClearing = true;
        CustomConsole.ClearConsole();

        m_AllLogCount = 0;
        m_ErrorCount  = 0;
        m_WarnCount   = 0;

        // Rows are destroyed rather than hidden, so the next FillGrid instantiates fresh ones.
        for (int i = 0; i < m_textList.Count; i++)
        {
            if (null == m_textList[i])
                continue;

            Destroy(m_textList[i].gameObject);
        }

        m_textList.Clear();

        m_IsClearing = false;

        UpdateTexts();
    }

    void OnDestroy()
    {
        btnDebug.onClick.RemoveAllListeners();
        btnClear.onClick.RemoveAllListeners();

        for (int i = 0; i < m_textList.Count; i++)
        {
            Destroy(m_textList[i].gameObject);
        }
    }
}
