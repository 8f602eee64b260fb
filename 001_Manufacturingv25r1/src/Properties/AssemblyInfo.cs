using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Manufacturing.Tests")]
