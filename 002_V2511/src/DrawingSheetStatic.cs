/*
 * Creates a simple drawing sheet of a given width and height in a document, checking the arguments
 * on the caller's thread before the write runs on the main thread.
 */
namespace OblaLio.Api.V251
{
    internal class DrawingSheetStatic : RemoteStatic
    {
        private static DrawingSheetStatic instance;
        public static DrawingSheetStatic Instance
        {
            // Built on first read, then reused.
            get { return instance ?? (instance = SingleCall.Create<DrawingSheetStatic>()); }
        }

        public DrawingSheet Create(Document doc, double width, double height)
        {
            Argument.ObjectIsNotNull("doc", doc);
            Argument.LengthIsPositive("width", width);
            Argument.LengthIsPositive("height", height);

            // The checks above run first, so bad input fails before main-thread write access is
            // requested.
            return RemoteObject.Result(RemoteObject.Access.Write, RemoteObject.UseThread.Main, delegate
            {
                return DrawingSheet.Wrap(OblaLio.Drawing.DrawingSheetFactory.CreateSimpleDrawingSheet(OblaLio.Drawing.Drawing.DemandDrawing(Design.GetDesign(DocManager.Instance.GetContext(Document.Unwrap("doc", doc)))), width, height));
            });
        }
    }
}
