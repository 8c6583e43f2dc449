// Stands in for the native-plug-ins bundle (VoxelBusters.NativePlugins): NPBinding's services.
// Network connectivity is on; alerts, share sheets, review requests and notification requests
// print what they were asked through EngineHost.Output.
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>The plug-in's entry point, reached without a using as in the game's scripts.</summary>
public static class NPBinding
{
	public static NetworkConnectivity NetworkConnectivity { get; } = new NetworkConnectivity();
	public static GameServices GameServices { get; } = new GameServices();
	public static UI UI { get; } = new UI();
	public static Sharing Sharing { get; } = new Sharing();
	public static Utility Utility { get; } = new Utility();
	public static NotificationService NotificationService { get; } = new NotificationService();
	public static Billing Billing { get; } = new Billing();
}

namespace VoxelBusters.NativePlugins
{
	public class NetworkConnectivity
	{
		public bool IsConnected { get { return true; } }
		public void Initialise() { }
	}

	public class UI
	{
		public delegate void AlertDialogCompletion(string _buttonPressed);

		/// <summary>Prints the alert; its one button is pressed at once.</summary>
		public void ShowAlertDialogWithSingleButton(string _title, string _message, string _button, AlertDialogCompletion _onCompletion = null)
		{
			EngineHost.Output("Alert: " + _title + (string.IsNullOrEmpty(_message) ? "" : " - " + _message) + " [" + _button + "]");
			_onCompletion?.Invoke(_button);
		}

		public void SetPopoverPointAtLastTouchPosition() { }
	}

	public class ShareSheet
	{
		public string Text;
		public string URL;
		Texture2D image;

		public void AttachImage(Texture2D _texture) { image = _texture; }

		public override string ToString() { return Text + " " + URL + (image != null ? " [image]" : ""); }
	}

	public class Sharing
	{
		/// <summary>Prints the sheet; it is closed at once.</summary>
		public void ShowView(ShareSheet _shareSheet, Action _onCompletion)
		{
			EngineHost.Output("Share sheet: " + _shareSheet);
			_onCompletion?.Invoke();
		}
	}

	public class RateMyApp
	{
		public void AskForReviewNow() { EngineHost.Output("Review requested"); }
	}

	public class Utility
	{
		public RateMyApp RateMyApp { get; } = new RateMyApp();
	}

	[Flags]
	public enum NotificationType { Badge = 1, Sound = 2, Alert = 4 }

	public class NotificationService
	{
		public void RegisterNotificationTypes(NotificationType _types)
		{
			EngineHost.Output("Notification permission asked: " + _types);
		}
	}
}
