using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace dalraRa.Common.GERetries
  {
    /// <summary>
    /// Static debug logger configured by an options text file; every member is static, so there is
    /// one log per process.
    /// </summary>
    class DebugLogBase
      {
        /// <summary>
        /// Evaluated on every call; line 2 of the options file is read each time, so logging can be
        /// switched off or on while the program runs.
        /// </summary>
        public static bool  IsOn
                  =>
                DoesOptionsFileExistAtStartup         &&
                IsLogFileWritable                     &&
                ReadBooleanOption(lineNumberOfOption: 1, defaultValue: true);

        public static string  LogFilePath {get; private set;}

        static DebugLogBase()
          {
            // Existence is checked once; creating the options file later never turns logging on
            // without a restart.
            DoesOptionsFileExistAtStartup = File.Exists(FileWithOptions);

            if (DoesOptionsFileExistAtStartup)
              {
                LogFilePath                = ReadOption(0);
                // An empty first line or "console" in any letter case sends output to the console
                // instead of a file.
                IsOutputToConsoleNeeded    = String.IsNullOrWhiteSpace(LogFilePath)  ||  LogFilePath.ToLower() == "console";
                IsLogFileWritable          = true;

                // The log file is emptied at startup, so each run starts a fresh log.
                ClearLog();
              }
            else
                IsLogFileWritable = false;
          }

        public static void  WriteLine(string msg)
          {
            if (IsOn == false)  return;

            try
              {
                // double.MinValue marks "no earlier message", so the first message gets no
                // interval text.
                double timeSinceLastMessageInSeconds
                        =
                      TimeOfLastMessage == DateTime.MinValue  ?  double.MinValue
                                                              :  (DateTime.Now - TimeOfLastMessage).TotalSeconds;

                if (IsMessageTimeInfoNeeded)
                  {
                    // The time is only recorded when time info is on, so intervals are measured
                    // between timed messages only.
                    TimeOfLastMessage = DateTime.Now;

                    msg +=  " (" + TimeOfLastMessage
                                 +
                            (
                              timeSinceLastMessageInSeconds != double.MinValue
                                    ?  ", time since previous message: " + timeSinceLastMessageInSeconds + " s"
                                    :  ""
                            )
                                 +
                            ")";
                  }

                if (IsOutputToConsoleNeeded)
                  {
                    Console.WriteLine(msg);
                    return;
                  }

                // The file is opened and closed per message; slower, but each line is on disk even
                // if the process dies.
                using (StreamWriter outputFile = File.AppendText(LogFilePath))
                    outputFile.WriteLine(msg);
              }
            catch
              {
                // Any write failure disables logging for the rest of the run via IsOn.
                IsLogFileWritable = false;
              }
          }

        public static void  ClearLog()
          {
            // Console output has no file to clear.
            if (IsOutputToConsoleNeeded)  return;

            try
              {
                File.WriteAllText(LogFilePath, "");
              }
            catch
              {
                // A failure to clear also disables logging, for example when the path is invalid
                // or locked.
                IsLogFileWritable = false;
              }
          }

        /// <summary>
        /// Gets options from the text file.
        ///  Returns null if the file does not exist.
        /// </summary>
        protected static string[]  Options
          {
            get
              {
                if (DoesOptionsFileExistAtStartup == false)  return null;

                // The file is re-read only when its write time is newer than the last read, so
                // edits take effect without a restart.
                if (new FileInfo(FileWithOptions).LastWriteTime > TimeOfOptionsReading)
                  {
                    options            = File.ReadAllLines(FileWithOptions);
                    TimeOfOptionsReading = DateTime.Now;
                  }

                return options;
              }
          }

        protected static string  ReadOption(int indexOfOption)
          {
            if (Options == null  ||  indexOfOption < 0  ||  indexOfOption >= Options.Length)  return null;

            var optionWithHelpText = Options[indexOfOption];

            return ExtractOptionValue(optionWithHelpText);
          }

        /// <summary>
        /// Everything from the first "#" onward is dropped, or else from the first "//"; "#" wins
        /// when both are present. Example: "yes  // on" gives "yes".
        /// </summary>
        protected static string  ExtractOptionValue(string optionWithHelpText)
          {
            int idxHash  = optionWithHelpText.IndexOf("#");
            int idxSlash = optionWithHelpText.IndexOf("//");

            int idxOfCommentStart = idxHash >= 0 ? idxHash :
                                    idxSlash >= 0? idxSlash : -1;

            if (idxOfCommentStart < 0)  return optionWithHelpText.Trim();

            return optionWithHelpText.Substring(0, idxOfCommentStart).Trim();
          }

        /// <summary>
        /// With a true default only an explicit false word turns it off, so unknown text, a missing
        /// line or an empty one gives true; with a false default only a true word turns it on.
        /// </summary>
        protected static bool  ReadBooleanOption(int lineNumberOfOption, bool defaultValue)
          {
            var optionValue = (ReadOption(lineNumberOfOption)   ??   "").ToLower();

            if (defaultValue)
                return BooleanOptionFalseVariants.Contains(optionValue) == false;

            return BooleanOptionTrueVariants.Contains(optionValue);
          }


        private static DateTime  TimeOfOptionsReading = DateTime.MinValue;
        private static bool      DoesOptionsFileExistAtStartup {get; set;}
        private static string[]  options;
        private static DateTime  TimeOfLastMessage    = DateTime.MinValue;

        private static bool      IsOutputToConsoleNeeded {get; set;}
        private static bool      IsLogFileWritable       {get; set;}

        /// <summary>
        /// Line 3 of the options file (index 2).
        /// </summary>
        private static bool      IsMessageTimeInfoNeeded => ReadBooleanOption(2, true);

        private static HashSet<string> BooleanOptionTrueVariants  = new HashSet<string> { "true", "yes", "1" },
                                       BooleanOptionFalseVariants = new HashSet<string> { "false", "no", "0" };

        /// <summary>
        /// This file's content is used for configuring the debug logger.
        ///  If this file exists, then the debug logger writes to debug log file,
        ///  otherwise debug logging is OFF.
        /// 1st row: log filename (if row 1 is empty or "console", then debug info is output to the console)
        /// 2nd row: "yes" or "no" - is debug logging on (default value: "yes")
        /// 3rd row: "yes" or "no" - do messages need to be marked by the time of the logging (default value: "yes")
        /// 4th row: "yes" or "no" - does the JSON query need to be written in debug log (default value: "no")
        /// 5th row: "yes" or "no" - does the response need to be written in debug log (default value: "no")
        /// </summary>
        private  static string  FileWithOptionsVariant1 = @"C:\Temp\_WriteGERetriesDebugLog_",
                                FileWithOptionsVariant2 = @"C:\Temp\_GERetriesLogOptions_";

        /// <summary>
        /// The first path is used if it exists, otherwise the second; a change in which file exists
        /// also changes which file is re-read.
        /// </summary>
        private  static string  FileWithOptions => File.Exists(FileWithOptionsVariant1)  ?
                                                                    FileWithOptionsVariant1 :
                                                                    FileWithOptionsVariant2;
      }
  }
