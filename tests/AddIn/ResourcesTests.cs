using System.Drawing;
using System.Xml.Linq;
using OblaLio.Api.V251.Examples.Properties;
using Xunit;

namespace Manufacturing.Tests.AddIn
{
    public class ResourcesTests
    {
        [Fact]
        public void TheGeneratedClassReadsTheRibbonXmlTheTextsAndTheBitmaps()
        {
            XDocument ribbon = XDocument.Parse(Resources.Ribbon);
            Assert.Equal("customUI", ribbon.Root.Name.LocalName);

            // Text of its comment in Resources.Designer.cs: "semblable à Aligner sur l&apos;origine."
            Assert.Equal("Aligner sur l'origine", Resources.AlignToOriginText);

            Assert.IsType<Bitmap>(Resources.Tremie1Image);
        }
    }
}
