/*
 * Lets the user export the active window to a file in a chosen format. OnUpdate enables the
 * command only while a window is active. OnExecute first tries to rebuild its parameters from the
 * string in the execution context. When that yields nothing, it shows a save dialog through
 * PromptForData and writes the chosen values back into the context as a string. The dialog's
 * filter list is built from GetFilter, and the chosen filter index is mapped back to a format
 * through a list kept in step with that filter.
 */
using System.Windows.Forms;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using Command = OblaLio.Api.V251.Command;

namespace OblaLio.Api.V251.Examples
{
    class ExportCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.Export";

        public ExportCapsule()
            : base(CommandName, Resources.ExportText, Resources.ExportImage, Resources.ExportHint)
        {
        }

        protected override void OnUpdate(Command command)
        {
            //// export command can be run from an active window only
            command.IsEnabled = Window.ActiveWindow != null;
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            Debug.Assert(Window.ActiveWindow != null, "Window.ActiveWindow != null");
            ExportData data = ExportData.FromString(context.Data);
            // A null result means the context held no usable parameters, so the user is asked
            // instead.
            if (data == null)
            {
                data = PromptForData();
                context.Data = data.ToString();
            }
            // A cancelled dialog gives a null file name, so the command ends without exporting,
            // even though the context already holds the stored data.
            if (string.IsNullOrEmpty(data.FileName)) return;
            Window.ActiveWindow.Export(data.Format, data.FileName);
        }

        /// <summary>
        /// Invokes a Windows Forms dialog to collect the data required for command execution.
        /// </summary>
        /// <returns>An ExportData instance used to parametrize command execution.</returns>
        private static ExportData PromptForData()
        {
            // These defaults stay in place when the dialog is cancelled, and the null name is what
            // OnExecute checks to stop.
            WindowExportFormat exportFormat = WindowExportFormat.Bmp;
            string fileName = null;
            AddIn.ExecuteWindowsFormsCode(() =>
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    var formats = new List<WindowExportFormat>();
                    string filter = String.Empty;
                    // Each format that has a filter adds one description and pattern pair and one
                    // list entry, so the nth pair belongs to formats[n - 1]. Formats with no
                    // filter are left out of both.
                    foreach (WindowExportFormat exportFormatKey in Enum.GetValues(typeof(WindowExportFormat)))
                    {
                        var exportFormatFilter = GetFilter(exportFormatKey);
                        if (String.IsNullOrEmpty(exportFormatFilter))
                            continue;
                        filter += exportFormatFilter + "|";
                        formats.Add(exportFormatKey);
                    }
                    // Drops the separator added after the last pair, so "...|*.png|" ends at
                    // "*.png".
                    filter = filter.TrimEnd('|');
                    dialog.Filter = filter;
                    if (dialog.ShowDialog(Application.MainWindow) != DialogResult.OK) return;
                    // FilterIndex starts at 1, so picking the second pair gives index 2 and
                    // selects formats[1].
                    exportFormat = formats[dialog.FilterIndex - 1];
                    fileName = dialog.FileName;
                }
            });
            return new ExportData(exportFormat, fileName);
        }

        /// <summary>
        /// Retuns filter string depending on format.
        /// </summary>
        /// <param name="exportFormat">An export format.</param>
        /// <returns>String describing filters.</returns>
        private static string GetFilter(WindowExportFormat exportFormat)
        {
            switch (exportFormat)
            {
                case WindowExportFormat.Dwg:
                    return "AutoCAD DWG files (*.dwg)|*.dwg";
                case WindowExportFormat.Dxf:
                    return "AutoCAD DXF files (*.dxf)|*.dxf";
                case WindowExportFormat.Bmp:
                    return "Bitmap files (*.bmp)|*.bmp";
                case WindowExportFormat.Jpeg:
                    return "JPEG files (*.jpg)|*.jpg";
                case WindowExportFormat.Png:
                    return "PNG files (*.png)|*.png";
                case WindowExportFormat.Tiff:
                    return "TIFF files (*.tif)|*.tif";
                case WindowExportFormat.Gif:
                    return "GIF files (*.gif)|*.gif";
                default:
                    return null;
            }
        }
    }
}
