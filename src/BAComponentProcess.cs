using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geoprocessing;
using dalraRa.BAInterfaces;

namespace dalraRa.Common
{
    /// <summary>
    /// Provides data before a component is executed.
    /// </summary>
    public class BAComponentExecutingEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to true, so execution goes ahead unless a handler opts out.
        /// </summary>
        private bool m_continue = true;

        /// <summary>
        /// Constructor for BAComponentExecutingEventArgs classes
        /// </summary>
        internal BAComponentExecutingEventArgs()
        {
        }

		/// <summary>
		/// If set to false this will cancel the execution of the component.
		/// </summary>
		public bool Continue
        {
            get { return m_continue; }
			set { m_continue = value; }
        }
    }

	/// <summary>
	/// Forwards the ComponentExecuted events from the IBAComponentExecuteHelper to interested clients.
	/// </summary>
	public class BAComponentExecutedEventArgs : EventArgs
	{
		private IGeoProcessorResult m_gpResult;

		/// <summary>
		/// Constructor for BAComponentExecutedEventArgs classes
		/// </summary>
		internal BAComponentExecutedEventArgs(IGeoProcessorResult result)
		{
			m_gpResult = result;
		}

		public IGeoProcessorResult GPResult
		{
			get
			{
				return m_gpResult;
			}
		}
	}

	/// <summary>
	/// Provides information for executing Business Analyst tools within a process while giving subscribers the option to handle the result.
	/// </summary>
	public sealed class BAComponentProcess : IBAComponentProcess2, IBAComponentProcess
	{
		/// <summary>
		/// Custom object to use in relation the process.
		/// </summary>
		public object Tag
		{
			get;
			set;
		}

		/// <summary>
		/// Parameters which, in order of appearance, correspond to the function that will be called.
		/// </summary>
		public IVariantArray Parameters
		{
			get;
			set;
		}

		/// <summary>
		/// The ArcObjects Geoprocessing tool name.
		/// </summary>
		public string ToolName
		{
			get;
			set;
		}

		/// <summary>
		/// Specifies whether the execution must be run in the foreground.
		/// </summary>
		public bool ForceForeground
		{
			get;
			set;
		}


		/// <summary>
		/// Creates a component process from a tool name and a list of parameters.
		/// </summary>
		/// <param name="toolName">The tool to be executed.</param>
		/// <param name="parameters">The array of tool parameters.</param>
		/// <param name="forceForeground">Specifies whether the execution must be run in the foreground.</param>
		public BAComponentProcess(string toolName, IVariantArray parameters, bool forceForeground)
		{
			ToolName = toolName;
			Parameters = parameters;
			ForceForeground = forceForeground;
		}

		/// <summary>
		/// Creates a component process from a tool name and a list of parameters.
		/// </summary>
		/// <param name="toolName">The tool to be executed.</param>
		/// <param name="parameters">The array of tool parameters.</param>
		public BAComponentProcess(string toolName, IVariantArray parameters)
			: this(toolName, parameters, false)
		{ }


		#region convenience constructors

		/// <summary>
		/// Convenience that creates a component process from a tool name and a list of parameters.
		/// </summary>
		public BAComponentProcess(string name, IEnumerable<object> toolParameters, bool forceForeground)
			: this(name, ToVariantArray(toolParameters), forceForeground)
		{ }

		/// <summary>
		/// Convenience that creates a component process from a tool name and a list of parameters.
		/// </summary>
		/// <param name="toolParameters">The array of tool parameters.</param>
		public BAComponentProcess(string name, IEnumerable<object> toolParameters)
			: this(name, ToVariantArray(toolParameters))
		{ }

		/// <summary>
		/// Creates a variant array from a sequence of objects.
		/// </summary>
		/// <param name="paramsList">The sequence.</param>
		/// <returns></returns>
		private static IVariantArray ToVariantArray(IEnumerable<object> paramsList)
		{
			// Turns the sequence into geoprocessing parameters in order. Null and empty-text
			// values become "#", the placeholder for an omitted parameter, so later parameters
			// keep their positions.
			IVariantArray array = new VarArrayClass();

			foreach ( var param in paramsList )
				if ( param == null )
					array.Add("#"); // a missing request is represented by '#'
				else if ( !Marshal.IsComObject(param) )
				{
					// Non-COM values are formatted with the invariant culture so numbers keep '.'
					// as the decimal point on any system locale.
					string str = param is string ? (string) param :
						Convert.ToString(param, System.Globalization.CultureInfo.InvariantCulture);

					array.Add(string.IsNullOrEmpty(str) ? "#" : str);
				}
				else
					array.Add(param);	// keep it as is if it's a com object

			return array;
		}

		#endregion


		#region event support

		public event EventHandler<BAComponentExecutedEventArgs> ComponentExecuted;

		
		/// <summary>
		/// Raises ComponentExecuted with the result, and does nothing when no handler is attached.
		/// </summary>
		public void OnPostToolExecute(IGeoProcessorResult pResult)
		{
			if ( ComponentExecuted != null )
			{
				BAComponentExecutedEventArgs args = new BAComponentExecutedEventArgs(pResult);
				ComponentExecuted(this, args);
			}
		}

		#endregion
	}
}
