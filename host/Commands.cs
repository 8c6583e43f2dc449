using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands: `tap Script.Method [value]`, `tap Script[N].Method [value]`, `wait S`,
/// `screen`, `pause`, `resume`, `quit`. Run returns what the command shows, null for quit.
/// </summary>
public static class Commands
{
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : null;
		try
		{
			switch (words.Length > 0 ? words[0] : "")
			{
				case "tap":
					return Tap(arg);
				case "wait":
					EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
					return "";
				case "screen":
					return Screen();
				case "pause":
					return Send(true);
				case "resume":
					return Send(false);
				case "quit":
					return null;
				case "":
					return "";
				default:
					return "unknown command: " + line.Trim();
			}
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			return "error: " + e.GetType().Name + ": " + e.Message;
		}
	}

	/// <summary>
	/// The scenes' wiring of the buttons that the screens hide or grey out: for each Script.Method,
	/// the object of its button, reached from the script instance.
	/// </summary>
	static readonly Dictionary<string, Func<Component, GameObject>> buttons = new Dictionary<string, Func<Component, GameObject>>
	{
		{ "ContinuePanel.SelectCoinsButton", c => ((ContinuePanel)c).coinsButton },
		{ "ContinuePanel.SelectVideoAdButton", c => ((ContinuePanel)c).videoButton },
		{ "PlayerScreenManager.SelectPlayerButton", c => ((PlayerScreenManager)c).selectButtonPanel },
		{ "PlayerScreenManager.SelectBuyPlayerButton", c => ((PlayerScreenManager)c).lockButtonPanel },
		{ "PlayerScreenManager.SelectItem0Button", c => ((PlayerScreenManager)c).itemButtons[0].gameObject },
		{ "PlayerScreenManager.SelectItem1Button", c => ((PlayerScreenManager)c).itemButtons[1].gameObject },
		{ "PlayerScreenManager.SelectItem2Button", c => ((PlayerScreenManager)c).itemButtons[2].gameObject },
		{ "PlayerScreenManager.SelectItem3Button", c => ((PlayerScreenManager)c).itemButtons[3].gameObject },
		{ "PlayerScreenManager.SelectItem4Button", c => ((PlayerScreenManager)c).itemButtons[4].gameObject },
		{ "LoneRangerGameOverCanvasController.SelectNextButton", c => ((LoneRangerGameOverCanvasController)c).nextButton.gameObject },
		{ "WheelSpinCanvasController.SelectSpinButton", c => ((WheelSpinCanvasController)c).spinButton },
		{ "WheelSpinCanvasController.SelectStopButton", c => ((WheelSpinCanvasController)c).stopButton },
		{ "WheelSpinCanvasController.SelectOkButton", c => ((WheelSpinCanvasController)c).okButton },
		{ "WheelSpinCanvasController.SelectBackButton", c => ((WheelSpinCanvasController)c).backButton.gameObject },
		{ "MultiTournamentController.SelectStartButton", c => ((MultiTournamentController)c).startButton },
		{ "MultiTournamentController.SelectPlayDuelButton", c => ((MultiTournamentController)c).playButton },
		{ "MainController.SelectShare", c => ((MainController)c).canvasController.shareButton },
		{ "MainController.SelectNoAds", c => ((MainController)c).canvasController.noAdsButton },
	};

	/// <summary>
	/// A press on a button wired to Script.Method: calls it on the active instance, the top screen
	/// first, with the value (if given) converted to its one parameter, then runs one frame. A button
	/// of the wiring above is pressed only when it is shown and its Button, if any, is enabled and
	/// interactable.
	/// </summary>
	static string Tap(string arg)
	{
		string[] parts = (arg ?? "").Split(' ', 2);
		string target = parts[0];
		string value = parts.Length > 1 ? parts[1] : null;

		int dot = target.LastIndexOf('.');
		if (dot < 0)
		{
			return "usage: tap Script.Method [value] or tap Script[N].Method [value]";
		}
		string script = target.Substring(0, dot);
		string methodName = target.Substring(dot + 1);
		int index = 0;
		int bracket = script.IndexOf('[');
		if (bracket >= 0)
		{
			index = int.Parse(script.Substring(bracket + 1).TrimEnd(']'));
			script = script.Substring(0, bracket);
		}

		// The game's scripts, or a stand-in's (HorizontalScrollSnap.GoToScreen is a swipe).
		Type type = typeof(GameController).Assembly.GetType(script) ?? typeof(Component).Assembly.GetTypes().FirstOrDefault(t => t.Name == script);
		if (type == null || !typeof(Component).IsAssignableFrom(type))
		{
			return "unknown script: " + script;
		}
		int parameters = value == null ? 0 : 1;
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameters);
		if (method == null)
		{
			return "unknown method: " + script + "." + methodName + (value == null ? "()" : "(value)");
		}
		List<Component> active = Active(type);
		if (index >= active.Count)
		{
			return "no active " + script + (index > 0 ? "[" + index + "]" : "");
		}

		if (buttons.TryGetValue(script + "." + methodName, out Func<Component, GameObject> button) && !CanPress(button(active[index])))
		{
			return "the button of " + script + "." + methodName + " can't be pressed now";
		}

		object[] args = value == null ? null : new[] { Convert(value, method.GetParameters()[0].ParameterType) };
		object result = method.Invoke(active[index], args);
		EngineHost.Step();
		return result == null || method.ReturnType == typeof(void) ? "" : result.ToString();
	}

	static bool CanPress(GameObject button)
	{
		Button pressed = button.GetComponents<Button>().FirstOrDefault();
		return button.activeInHierarchy && (pressed == null || pressed.enabled && pressed.interactable);
	}

	static object Convert(string value, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, value);
		}
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The loaded scenes, each with the path and text of its active Texts.
	/// </summary>
	static string Screen()
	{
		StringBuilder text = new StringBuilder();
		List<Component> labels = Active(typeof(Text));
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			Scene scene = SceneManager.GetSceneAt(i);
			text.AppendLine("scene " + scene.name);
			foreach (Text label in labels.Where(c => c.gameObject.scene == scene))
			{
				text.AppendLine("  " + PathOf(label.transform) + ": " + label.text);
			}
		}
		return text.ToString().TrimEnd();
	}

	/// <summary>
	/// pause sends OnApplicationPause(true) and OnApplicationFocus(false); resume the opposite.
	/// Then one frame runs.
	/// </summary>
	static string Send(bool pause)
	{
		EngineHost.SendApplicationPause(pause);
		EngineHost.SendApplicationFocus(!pause);
		EngineHost.Step();
		return "";
	}

	/// <summary>
	/// The active instances of the type, the top screen's first, each scene's in creation order.
	/// </summary>
	static List<Component> Active(Type type)
	{
		List<Scene> scenes = new List<Scene>();
		for (int i = SceneManager.sceneCount - 1; i >= 0; i--)
		{
			scenes.Add(SceneManager.GetSceneAt(i));
		}
		return UnityEngine.Object.FindObjectsOfType(type).Cast<Component>()
			.OrderBy(c => scenes.Contains(c.gameObject.scene) ? scenes.IndexOf(c.gameObject.scene) : scenes.Count)
			.ToList();
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
