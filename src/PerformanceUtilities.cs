/*
 * Keeps a settable category name and a profiling API whose methods do nothing: NeedCategory,
 * BeginProfiling, EndProfiling, Clear and WriteLog have empty bodies.
 */
using System;

using System.Windows.Forms;
using dalraRa.Common;
using System.ComponentModel;
using dalraRa.Shared.Utilities;
using System.Collections.Generic;

namespace dalraRa.Common
{
	public static class PerformanceUtilities
	{
		static private string m_category = "";

		static public string Category
		{
			get
			{
				return m_category;
			}
			set
			{
				m_category = value;
			}
		}

		static public SortedList<string, TimeSpan> executionTime = new SortedList<string, TimeSpan>();
		private static SortedList<string, int> usedInStack = new SortedList<string, int>();
		private static Stack<string> actionsStack = new Stack<string>();
		private static Stack<DateTime> startTimeStack = new Stack<DateTime>();

		/// <summary>
		/// Returns false for every category, so callers that gate profiling work on this check
		/// never run that work.
		/// </summary>
		static public bool IsCategoryEnabled(string category)
		{
			return false;
		}

		static public void NeedCategory(string cat)
		{}

		static public void BeginProfiling(string action)
		{}

		static public void EndProfiling()
		{}

		static public void Clear()
		{}

		static public void WriteLog(int RunsCount, string totalTime)
		{}
	}
}
