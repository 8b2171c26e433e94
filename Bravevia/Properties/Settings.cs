/*
 * Keeps per-user window state, start position, location and client size for two windows, plus two
 * read-only application settings, through ApplicationSettingsBase. Every property reads and writes
 * the base indexer under its own name, and each default string is converted to the property's type
 * when no stored value exists. Callers share the one synchronized Default instance.
 */
namespace Bravevia.Properties
{
    using System.Configuration;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Window placement of the main window and the editor, kept between runs, and the connection
    /// string of the user's own database.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that different threads can read and write it.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// User-scoped values have setters, but a change is kept between runs only once Save is
        /// called on this instance.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public FormWindowState MainFormWindowState
        {
            // The indexer key must equal the property name, since settings are found by property
            // name; the cast fails if the stored value has another type.
            get { return (FormWindowState)this["MainFormWindowState"]; }
            set { this["MainFormWindowState"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("WindowsDefaultLocation")]
        public FormStartPosition MainFormStartPosition
        {
            get { return (FormStartPosition)this["MainFormStartPosition"]; }
            set { this["MainFormStartPosition"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point MainFormLocation
        {
            get { return (Point)this["MainFormLocation"]; }
            set { this["MainFormLocation"] = value; }
        }

        /// <summary>
        /// The default "1055, 588" converts to a width of 1055 and a height of 588.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1055, 588")]
        public Size MainFormClientSize
        {
            get { return (Size)this["MainFormClientSize"]; }
            set { this["MainFormClientSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public FormWindowState EditorFormWindowState
        {
            get { return (FormWindowState)this["EditorFormWindowState"]; }
            set { this["EditorFormWindowState"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("CenterScreen")]
        public FormStartPosition EditorFormStartPosition
        {
            get { return (FormStartPosition)this["EditorFormStartPosition"]; }
            set { this["EditorFormStartPosition"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point EditorFormLocation
        {
            get { return (Point)this["EditorFormLocation"]; }
            set { this["EditorFormLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("841, 551")]
        public Size EditorFormClientSize
        {
            get { return (Size)this["EditorFormClientSize"]; }
            set { this["EditorFormClientSize"] = value; }
        }

        /// <summary>
        /// Application-scoped with no setter: the value comes from the configuration file or this
        /// default and cannot be changed from code.
        /// </summary>
        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.ConnectionString)]
        [DefaultSettingValue("Data Source=localhost;Initial Catalog=Bravevia;User ID=bravevia;Password=bravevia")]
        public string Personal
        {
            get { return (string)this["Personal"]; }
        }

        /// <summary>
        /// Folder that holds the Bravevia Security key file; empty means the removable drives.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string KeyDrive
        {
            get { return (string)this["KeyDrive"]; }
        }
    }
}
