/*
 * Provides a shared NLog logger and the folder of the program's entry assembly, both set once by
 * the static constructor before any member is first used.
 */
using System;
using NLog;

namespace TemperatureIconMeterWPF
{
    public static class Globals
    {
        public static Logger Logger;
        public static readonly string ROOTFOLDER;

        static Globals()
        {
            // The logger is fetched before InitNLOG runs so that the catch block there has a
            // logger to report a configuration failure to.
            Logger = LogManager.GetCurrentClassLogger();
            ROOTFOLDER = new System.IO.FileInfo(
                new Uri(System.Reflection.Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath).Directory.FullName;

            InitNLOG();
        }

        private static void InitNLOG()
        {
            try
            {
                var config = new NLog.Config.LoggingConfiguration();

                // Writes to ServiceLog.log, archives it daily with sequential numbers and keeps at
                // most 30 archives.
                var fileTarget = new NLog.Targets.FileTarget
                {
                    Layout =
                        @"${longdate} - ${level:uppercase=true}: ${message}${onexception:${newline}EXCEPTION\: ${exception:format=ToString}}",
                    FileName = @"ServiceLog.log",
                    KeepFileOpen = false,
                    ArchiveFileName = @"Debug_${shortdate}.{##}.log",
                    ArchiveNumbering = NLog.Targets.ArchiveNumberingMode.Sequence,
                    ArchiveEvery = NLog.Targets.FileArchivePeriod.Day,
                    MaxArchiveFiles = 30
                };

                config.AddTarget("file", fileTarget);

                NLog.Config.LoggingRule rule = new NLog.Config.LoggingRule("*", LogLevel.Debug, fileTarget);
                config.LoggingRules.Add(rule);
                // Assigning the configuration replaces any earlier one and applies the
                // Debug-and-above rule to all loggers.
                LogManager.Configuration = config;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
    }
}
