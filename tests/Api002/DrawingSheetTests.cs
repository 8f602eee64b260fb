/*
 * Creates drawing sheets in fresh documents and checks their sizes, their parent document, the
 * order they are listed in, and the rejection of a null document or a non-positive size.
 */
using System;
using System.Linq;
using OblaLio.Api.V251;
using Xunit;

namespace Manufacturing.Tests.Api002
{
    // 002's DrawingSheetStatic through the public DrawingSheet
    public class DrawingSheetTests
    {
        [Fact]
        public void SheetsAreAddedToTheDocumentsDrawing()
        {
            Document doc = Document.Create();
            DrawingSheet a4 = DrawingSheet.Create(doc, 0.297, 0.21);
            DrawingSheet a3 = DrawingSheet.Create(doc, 0.42, 0.297);

            Assert.Equal(0.297, a4.Width);
            Assert.Equal(0.21, a4.Height);
            Assert.Same(doc, a3.Document);
            // Sheets are listed in the order they were created.
            Assert.Equal(new[] { a4, a3 }, doc.GetChildren<DrawingSheet>());
            Assert.Empty(Document.Create().GetChildren<DrawingSheet>());
        }

        [Fact]
        public void SheetsNeedADocumentAndPositiveSizes()
        {
            Assert.Throws<ArgumentNullException>(() => DrawingSheet.Create(null, 1, 1));
            // A zero or negative width or height throws an out-of-range exception.
            Assert.Throws<ArgumentOutOfRangeException>(() => DrawingSheet.Create(Document.Create(), 0, 1));
            Assert.Throws<ArgumentOutOfRangeException>(() => DrawingSheet.Create(Document.Create(), 1, -0.1));
        }
    }
}
