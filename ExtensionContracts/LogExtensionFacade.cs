using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;

namespace Timer.ExtensionContracts
{
    /// <summary>
    /// Passes every log call on to all ILogExtension plugins found in the Extensions folder. It
    /// implements the same interface, so callers use it like a single logger.
    /// </summary>
    public class LogExtensionFacade : ILogExtension
    {
        /// <summary>
        /// Filled by composition in AggregateExtensions, or set to an empty list when there is no
        /// Extensions folder.
        /// </summary>
        [ImportMany]
        IEnumerable<Lazy<ILogExtension>> Extensions = null; // the plugin list

        protected LogExtensionFacade() { } // protect the constructor -> only static methods should initiate this Class

        static protected LogExtensionFacade instance = null;
        public static LogExtensionFacade Instance
        {
            get
            {
                return GetInstance();
            }
        }

        // return the existing instance of LogExtensionFacade or create a new one and return it
        protected static LogExtensionFacade GetInstance()
        {
            // One shared instance is created on first use. The folder is scanned only then, so
            // plugins added later are not picked up.
            if (instance == null)
            {
                instance = new LogExtensionFacade();
                instance.AggregateExtensions();
            }
            return instance;
        }

        protected void AggregateExtensions()
        {
            try
            {
                var catalog = new AggregateCatalog(); // directories will be added to this catalog
                // The folder is resolved next to this assembly's file, not the working directory,
                // so starting from elsewhere still finds the plugins.
                string extensionsFolder = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), "Extensions"); // note that all plugins must be in the extensions folder
                extensionsFolder = extensionsFolder.Replace(@"file:\", ""); // remove this prefix due to code of directory exists function - sometimes the execution folder is prefixed by "file://"
                if (!Directory.Exists(extensionsFolder)) // if no extensions dir exists, break function
                {
                    // An empty list rather than null, so the log methods loop zero times when no
                    // plugins folder exists.
                    Extensions = new Lazy<ILogExtension>[0];
                    return;
                }

                catalog.Catalogs.Add(new DirectoryCatalog(extensionsFolder));
                var container = new CompositionContainer(catalog);

                // compose plugins specifically
                CompositionBatch batch = new CompositionBatch();
                // Composing this object fills its [ImportMany] field with one entry per exported
                // ILogExtension in the folder's assemblies.
                batch.AddPart(this);
                container.Compose(batch);
            }
            catch (Exception ex)
            {
                // Any load failure surfaces as one exception, with the cause kept as
                // InnerException.
                throw new Exception("Error loading Plugins", ex);
            }
        }

        public void SetLogLevel(LogLevel logLevel)
        {
            // Accessing plugin.Value creates the plugin on first use. Plugins are called in turn,
            // and an exception from one stops the rest.
            foreach (var plugin in Extensions)
            {
                plugin.Value.SetLogLevel(logLevel);
            }
        }

        public void LogError(String msg, Exception ex)
        {
            foreach (var plugin in Extensions)
            {
                plugin.Value.LogError(msg, ex);
            }
        }

        public void LogWarning(String msg)
        {
            foreach (var plugin in Extensions)
            {
                plugin.Value.LogWarning(msg);
            }
        }

        public void LogInfo(String msg)
        {
            foreach (var plugin in Extensions)
            {
                plugin.Value.LogInfo(msg);
            }
        }

        public void LogVerbose(String msg)
        {
            foreach (var plugin in Extensions)
            {
                plugin.Value.LogVerbose(msg);
            }
        }

        public void LogDebug(String msg)
        {
            foreach (var plugin in Extensions)
            {
                plugin.Value.LogDebug(msg);
            }
        }
    }
}
