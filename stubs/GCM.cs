// Stand-in for the GCM push plug-in (Google Cloud Messaging on Android). Push delivery is a device service and is
// not rebuilt: Register gives the device a registration id made from its unique identifier and calls the
// registered callback; from then on IsRegistered() is true and GetRegistrationId() returns it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GCM {
	private static string registrationId = string.Empty;
	private static Action<string> registeredCallback;

	public static void Initialize() {
	}

	public static void SetErrorCallback(Action<string> callback) {
	}

	public static void SetMessageCallback(Action<Dictionary<string, object>> callback) {
	}

	public static void SetRegisteredCallback(Action<string> callback) {
		registeredCallback = callback;
	}

	public static void SetUnregisteredCallback(Action<string> callback) {
	}

	public static void SetDeleteMessagesCallback(Action<int> callback) {
	}

	public static bool IsRegistered() {
		return registrationId != string.Empty;
	}

	// No server side is kept here.
	public static bool IsRegisteredOnServer() {
		return false;
	}

	public static void Register(string[] senderIds) {
		registrationId = "gcm-" + SystemInfo.deviceUniqueIdentifier;
		if (registeredCallback != null) {
			registeredCallback(registrationId);
		}
	}

	public static string GetRegistrationId() {
		return registrationId;
	}
}
