namespace Bravevia
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Called after a record is saved, so the window that lists it shows the saved state.
    /// </summary>
    public delegate void RefreshRecordList();

    public static class Program
    {
        /// <summary>
        /// Starts Bravevia; the first argument, when given, is the address of the Bravevia web
        /// service, else the Personal database is used.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args.Length > 0 ? args[0] : string.Empty));
        }
    }
}
