using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MELDARIA.A5000.Tests")]
