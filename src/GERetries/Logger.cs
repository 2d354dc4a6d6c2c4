/*
 * Formats the messages of the chunked, retrying feature processing and passes them to the
 * inherited DebugLogBase.WriteLine, which writes nothing while logging is off. Most methods take a
 * recursion level and indent their text by it, so nested chunk attempts appear as a tree. The
 * messages cover the start of a chunk, full or partial success, a single feature that cannot be
 * split further, a split into two halves, and the wait for a lost connection to come back. Two
 * flags read further rows of the options file to decide whether JSON queries and responses from GE
 * should be written.
 */
using dalraRa.Common.GERetries.TransferJSON_IntoBARequest;
using System;
using System.Collections.Generic;
using System.Linq;
using UR_ExchangeableTypes;

namespace dalraRa.Common.GERetries
  {
    internal class Logger : DebugLogBase
      {
        /// <summary>
        /// A negative level gives no indentation. Otherwise the prefix is four spaces plus four
        /// more per level, e.g. level 2 gives 12 spaces. Only the first line of a message with
        /// embedded newlines gets the prefix.
        /// </summary>
        public static void  WriteLine(string msg, int recursionLevel)
          {
            string whitespaces = recursionLevel >= 0 ? GetWhitespacePrefix(recursionLevel) : "";
            WriteLine(whitespaces + msg);
          }

        public static void  LogStartOfProcessing(int numberOfInputFeatures)
          {
            WriteLine("Start the processing of " + numberOfInputFeatures + " input features (features in the current extent).");
          }

        /// <summary>
        /// Reads the options row at index 3, the fourth row. With a default of false, only "true",
        /// "yes" or "1" in any letter case turn it on, and a missing or empty row leaves it off.
        /// </summary>
        public static bool  IsLogOfJsonQueryNeeded =>
                ReadBooleanOption(lineNumberOfOption: 3, defaultValue: false);

        /// <summary>
        /// Writes the query between marker lines without consulting IsLogOfJsonQueryNeeded. Each of
        /// the three lines is a separate write and gets its own time suffix when timing is on.
        /// </summary>
        public static void  LogJsonQuery(string jsonQuery)
          {
            WriteLine("============= JSON query ==============");
                WriteLine(jsonQuery);
            WriteLine("========= End of JSON query ===========");
          }

        /// <summary>
        /// Uses the same rule as IsLogOfJsonQueryNeeded, read from the options row at index 4, the
        /// fifth row.
        /// </summary>
        public static bool  IsLogOfResponseFromGENeeded =>
                ReadBooleanOption(lineNumberOfOption: 4, defaultValue: false);

        public static void  LogResponseFromGE(string responseFromGE)
          {
            WriteLine("============= Response from GE ==============");
                WriteLine(responseFromGE);
            WriteLine("========= End of response from GE ===========");
          }


        /// <summary>
        /// These two markers carry no indentation, unlike the messages that take a recursion level.
        /// </summary>
        public static void  LogStartChunkProcessing()
          {
            WriteLine("<<< Start processing chunk");
          }

        public static void  LogEndChunkProcessing()
          {
            WriteLine(">>> End processing chunk");
          }

        /// <summary>
        /// The chunk is joined by string concatenation, so its ToString decides what is written.
        /// </summary>
        public static void  LogStartChunkProcessingWithRetries(ChunkOfFeatures chunk, int recursionLevel)
          {
            WriteLine("Start processing chunk with retries: " + chunk,
                      recursionLevel);
          }

        public static void  LogFullySuccessfulSending(int currentTotalNumberOfSucessfullyProcessedFeatures, int recursionLevel)
          {
            WriteLine("!Success! After that the number of sucessfully processed features is " + currentTotalNumberOfSucessfullyProcessedFeatures,
                      recursionLevel);
          }

        /// <summary>
        /// The indices are joined with commas, e.g. 3 and 7 give "3, 7.". The lines after the first
        /// start unindented because the prefix is added only to the start of the whole message.
        /// </summary>
        public static void  LogPartialSuccess(IEnumerable<int> indicesInSourceCollectionForFailedFeatures,
                                              int              currentTotalNumberOfSucessfullyProcessedFeatures,
                                              int              currentTotalNumberOfFeaturesFailedOnGE,
                                              int              recursionLevel)
          {
            WriteLine("!Partial success! The following features failed to be processed by GE: " +
                      (
                        String.Join(", ", indicesInSourceCollectionForFailedFeatures)
                                                    +
                      ".") +
                      Environment.NewLine +
                      "It is excluded from the result of current chunk." +
                      Environment.NewLine +
                      "After that the number of sucessfully processed features is " + currentTotalNumberOfSucessfullyProcessedFeatures +
                      Environment.NewLine +
                      "  and the number of features failed on GE is " + currentTotalNumberOfFeaturesFailedOnGE,
                      recursionLevel);
          }

        public static void  LogFeatureWhichCausedFailureOfWholeChunk(FeatureInfo failedItem,
                                                                     int         currentTotalNumberOfFeaturesFailedOnGE,
                                                                     int         recursionLevel)
          {
            WriteLine("!Failure! 1 item in chunk - cannot split anymore." +
                      Environment.NewLine +
                      "Feature " + failedItem.FeatureName +
                      " failed due to error from GE (it caused failure of processing any chunk containing it)." +
                      Environment.NewLine +
                      "After that the number of features failed on GE: " + currentTotalNumberOfFeaturesFailedOnGE,
                      recursionLevel);
          }

        /// <summary>
        /// Writes three separate lines at the same level: one for the failure and one for each
        /// half.
        /// </summary>
        public static void  LogBisectionMethod(ChunkOfFeatures leftChunkHalf,
                                               ChunkOfFeatures rightChunkHalf,
                                               int             recursionLevel)
          {
            WriteLine("Failure! Continue with bisection method.", recursionLevel);
            WriteLine("chunk.LeftHalf: "  + leftChunkHalf,  recursionLevel);
            WriteLine("chunk.RightHalf: " + rightChunkHalf, recursionLevel);
          }

        public static void  LogStartOfDisconnection(int recursionLevel)
          {
            WriteLine("!DISCONNECTION AT " + DateTime.Now,
                      recursionLevel);
          }

        /// <summary>
        /// nonFirstWaiting only adds the word "additional", e.g. 30 and true give "within
        /// additional 30s ...".
        /// </summary>
        public static void  LogWaitingOfConnectionRestoring(int   currentTimeToWaitInSeconds,
                                                            bool  nonFirstWaiting,
                                                            int   recursionLevel)
          {
            WriteLine("!Waiting of restoring connection within " +
                      (nonFirstWaiting  ?  "additional "  :  "") +
                      currentTimeToWaitInSeconds + "s ...",
                      recursionLevel);
          }

        public static void  LogNoConnectionAfterWaitingAttempt(int waitedTimeInSecondsSinceDisconnection,
                                                               int recursionLevel)
          {
            WriteLine("!Still no connection after " + waitedTimeInSecondsSinceDisconnection +
                      "s from disconnection.",
                      recursionLevel);
          }

        /// <summary>
        /// The duration is cast to int, which drops the fraction, e.g. 12.9 seconds is shown as
        /// 12s.
        /// </summary>
        public static void  LogConnectionRestoring(double durationOfDisconnectionInSeconds, int recursionLevel)
          {
            WriteLine("!Connection has been restored " + DateTime.Now +
                      " after " + (int) durationOfDisconnectionInSeconds + "s of disconnection",
                      recursionLevel);
          }


        /// <summary>
        /// Returns an empty prefix when logging is off, so no indentation string is built for a
        /// message that will be dropped anyway.
        /// </summary>
        private static string  GetWhitespacePrefix(int recursionLevel)
          {
            if (DebugLogBase.IsOn == false)  return "";

            return "    " + String.Join("", Enumerable.Repeat("    ", recursionLevel));
          }
      }
  }
