/*
 * Draws a draggable IMGUI window with a debug value. Its colour can follow that value.
 * DebugInfoDisplay runs a coroutine that calls Sample every _frequency seconds and caches Color.
 * OnGUI then draws Value in a window whose id comes from a static counter. FpsDisplay adds up
 * instantaneous frame rates in Update and turns them into an average and a colour when sampled.
 * The text it shows, though, is a fixed string.
 */
using System.Collections;
using UnityEngine;

public abstract class DebugInfoDisplay : MonoBehaviour
{
	[SerializeField]
	private bool _displayOnGUI;

    /// <summary>
    /// Runtime use should be false by default to improve performance
    /// </summary>
    public bool DisplayOnGUI
    {
        get { return _displayOnGUI; }
        set { _displayOnGUI = value; }
    }

    /// <summary>
    /// Starts near the bottom-left corner, using the screen height at the moment the component is
    /// created.
    /// </summary>
    private Rect _startRect = new Rect(10, Screen.height - 150, 300, 120);
	[SerializeField]
	private bool _updateColor = true; // Update the gui color based on fps

	[SerializeField]
	private bool _allowDrag = true; // Allow window drag

	[SerializeField]
	private float _frequency = 1;

	private Color _color = Color.white;

	private GUIStyle _style;

	private int _windowId;
	private static int _count;


	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	protected void Start()
	{
		// Each instance takes the next number from the shared counter, so several displays never
		// share a GUI window id.
		_windowId = _count++;
		StartCoroutine(FPS());
	}

	private IEnumerator FPS()
	{
		while (true)
		{
			// Update sampled value
			Sample();

			// Color update
			_color = Color;

			yield return new WaitForSeconds(_frequency);
		}
	}

	/// <summary>
	/// Can be override to change Color base on the value
	/// </summary>
	protected virtual Color Color
	{
		get { return Color.green; }
	}

	protected abstract void Sample();
	protected abstract string Value { get; }

	protected void OnGUI()
	{
		if (!DisplayOnGUI)
		{
			// Performance set to false in stand alone build
			return;
		}

		if (_style == null)
		{
			_style = new GUIStyle(GUI.skin.label) { 
                normal = { textColor = Color.white }, 
                fontSize = 60,
                alignment = TextAnchor.MiddleCenter};
        }
		// When _updateColor is off, the window is always drawn in white, whatever the sampled
		// colour is.
		GUI.color = _updateColor ? _color : Color.white;

		_startRect = GUI.Window(_windowId, _startRect, DoMyWindow, "");
	}

	private void DoMyWindow(int windowID)
	{
		GUI.Label(new Rect(0, 0, _startRect.width, _startRect.height), Value, _style);

		if (_allowDrag)
		{
			GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
		}
	}
}

[AddComponentMenu("Utilities/FpsDisplay")]
public class FpsDisplay : DebugInfoDisplay
{
	[SerializeField]
	private int _nbDecimal = 1;

	private float _avgFps, _sum, _totalCount, _accum = 0.0f;
	private int _frames;
	private string _fpsFormatted;
	private Color _currentColor = Color.green;

	protected override Color Color
	{
		get { return _currentColor; }
	}

	protected override string Value
	{
		get { return _fpsFormatted; }
	}

	protected override void Sample()
	{
		// This is the mean of the per-frame rates collected since the last sample. With no frames
		// it is 0/0, which is NaN, and cFps then treats it as 0.
		float fps = _accum / _frames;
        Mathf.Clamp(_nbDecimal, 0, 10);
        _fpsFormatted = "测试专用";


        // Avg fps calculation
        float cFps = float.IsNaN(fps) ? 0.0f : float.IsInfinity(fps) ? 0.0f : fps;

        // Resets the running average before _sum can overflow, and restarts the count at 1.
        if ((_sum + _avgFps) >= float.MaxValue)
        {
            _sum = 0;
            _totalCount = 1;
        }
        if (cFps > 0)
		{
			_totalCount++;
			_sum += cFps;

			float afps = _sum / _totalCount;
			if (afps > 0)
			{
				_avgFps = afps;
			}
		}

        // For example, three frames adding up to 75 give 25, which is yellow. At 30 or more it is
        // green, and 10 or less is red. A NaN from zero frames fails both comparisons and shows
        // red.
        _currentColor = _accum / _frames >= 30 ? Color.green : _accum / _frames > 10 ? Color.yellow : Color.red;
		_accum = 0.0f;
		_frames = 0;
	}

	protected void Update()
	{
        // Time.deltaTime is zero, which gives Infinity, and any case that would push the sum past
        // float.MaxValue are skipped.
        if ((Time.timeScale / Time.deltaTime) + _accum >= float.MaxValue)
        {
            return;
        }
        _accum += Time.timeScale / Time.deltaTime;
        
        _frames++;
	}
}
