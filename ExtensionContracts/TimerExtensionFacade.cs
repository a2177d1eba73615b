using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Timer.ExtensionContracts;

namespace Timer.ExtensionContracts
{
    /// <summary>
    /// Collects ITimerExtension plugins from the Extensions folder and hooks each into the main
    /// form's clock and context menu.
    /// </summary>
    public class TimerExtensionFacade
    {
        [ImportMany]
        IEnumerable<Lazy<ITimerExtension>> Extensions = null; // the plugin list

        protected TimerExtensionFacade() { } // protect the constructor -> only static methods should initiate this Class
        
        static protected TimerExtensionFacade instance = null;
        public static TimerExtensionFacade Instance
        {
            get
            {
                return GetInstance();
            }
        }

        // return the existing instance of TimerExtensionFacade or create a new one and return it
        protected static TimerExtensionFacade GetInstance()
        {
            // One shared instance is created on first use, and the plugins folder is scanned only
            // then.
            if (instance == null)
            {
                instance = new TimerExtensionFacade();
                instance.AggregateExtensions();
            }
            return instance;
        }

        protected void AggregateExtensions()
        {
            try
            {
                var catalog = new AggregateCatalog(); // directories will be added to this catalog
                // Resolved next to this assembly's file, so the working directory does not matter.
                string extensionsFolder = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), "Extensions"); // note that all plugins must be in the extensions folder
                extensionsFolder = extensionsFolder.Replace(@"file:\", ""); // remove this prefix due to code of directory exists function - sometimes the execution folder is prefixed by "file://"
                if (!Directory.Exists(extensionsFolder)) // if no extensions dir exists, break function
                {
                    // An empty list, so the Register methods add nothing instead of failing when
                    // there is no plugins folder.
                    Extensions = new Lazy<ITimerExtension>[0];
                    return;
                }

                catalog.Catalogs.Add(new DirectoryCatalog(extensionsFolder));
                var container = new CompositionContainer(catalog);

                // compose plugins specifically
                CompositionBatch batch = new CompositionBatch();
                // Composition fills the [ImportMany] field with every exported ITimerExtension.
                batch.AddPart(this);
                container.Compose(batch);
            }
            catch (Exception ex)
            {
                throw new Exception("Error loading Plugins", ex);
            }
        }

        /// <summary>
        /// Each plugin's TickEvent runs on every tick of the given timer, and the plugin checks its
        /// own due time. Registering twice on one timer runs each handler twice per tick.
        /// </summary>
        public void RegisterExtensionTickEventHandlers(System.Windows.Forms.Timer clockTimer)
        {
            foreach (var plugin in Extensions)
            {
                clockTimer.Tick += plugin.Value.TickEvent;
            }
        }
        
        /// <summary>
        /// Adds one menu entry per plugin, captioned with its ExtensionName. Clicking it calls that
        /// plugin's menuBtn_Click.
        /// </summary>
        public void RegisterExtensionContextMenuEntries(ContextMenuStrip cntxmnu)
        {
            foreach (var plugin in Extensions)
            {
                string btnTxt = plugin.Value.ExtensionName;
                ToolStripItem cntxmnuItem = cntxmnu.Items.Add(btnTxt);
                cntxmnuItem.Click += plugin.Value.menuBtn_Click;
            }
        }
    }
}
