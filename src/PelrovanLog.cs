/*
 * Keeps the most recent 1000 messages in memory with local timestamps and echoes each one to the
 * Unity console with a prefix.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PelrovanLog {

	private static readonly int MAX_STACK_SIZE = 1000;

	private class LogInstance {
		public readonly string text;
		public readonly string timestamp;

		public LogInstance(string text) {
			this.text = text;
			timestamp = GetTimestamp(System.DateTime.Now);
		}

		public static string GetTimestamp(DateTime value) {
			// Digits from year down to ten-thousandths of a second.
			return value.ToString("yyyyMMddHHmmssffff");
		}
	}

	private static List<LogInstance> logStack = new List<LogInstance>();

	public static void Log(string text) {
		logStack.Add(new LogInstance(text));

		Debug.Log("PelrovanLog: " + text);

		// Trimming happens after the add, so the 1001st message drops the oldest and the list
		// never exceeds 1000.
		if(logStack.Count > MAX_STACK_SIZE) {
			logStack.RemoveAt(0);
		}
	}
}
