/*
 * Supplies a sheet metal form taken from another document. The preview lets the user pick a file,
 * loads it and offers the first form of its main part's sheet metal, named after the file. The
 * chosen path is kept in templatePath, so CreateForm needs a CreatePreview that got past the
 * dialog; it loads the file again and copies that first form onto the substrate.
 */
using System;
using System.Linq;
using System.IO;

using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using SC = OblaLio.Api.V251;

using Point = OblaLio.Api.V251.Geometry.Point;
using Window = OblaLio.Api.V251.Window;

namespace OblaLio.Api.V251.Examples
{
    class TemplateFormHandler : SheetMetalFormHandler
    {
        /// <summary>
        /// Written by CreatePreview as soon as a file is chosen, even when that file then yields no
        /// preview, and read by CreateForm.
        /// </summary>
        private string templatePath;
        public override SheetMetalFormPreview CreatePreview()
        {
            using (var dialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Sheet Metal Form Template",
                InitialDirectory = System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.Personal),
                RestoreDirectory = true,
                Filter = "Sheet Metal Forms (*.scdoc)|*.scdoc|" + "All files (*.*)|*.*",
                CheckFileExists = true,
                Multiselect = false,
            })
            {
                if (dialog.ShowDialog(Application.MainWindow) != System.Windows.Forms.DialogResult.OK)
                    return null;

                templatePath = dialog.FileName;
                Document doc = Document.Load(templatePath);
                SheetMetalAspect sheetMetal = doc.MainPart.SheetMetal;
                if (sheetMetal == null)
                    return null;
                // Only the first form is offered, and CreateForm picks the same one with First().
                var form = sheetMetal.Forms.FirstOrDefault();
                if (form == null)
                    return null;
                return new SheetMetalFormPreview(Path.GetFileNameWithoutExtension(templatePath), form.Profile);
            }
        }
        public override SheetMetalForm CreateForm(DesignFace substrate, Profile profile)
        {
            Document doc = Document.Load(templatePath);
            var form = doc.MainPart.SheetMetal.Forms.First();
            // The copy is placed on the substrate using the frame of the profile's plane.
            return form.Copy(substrate, profile.Plane.Frame);
        }
    }
}
