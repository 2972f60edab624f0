using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Models.DocumentTranslation.Tests")]
[assembly: InternalsVisibleTo("Models.DocumentTranslation.Model.Tests")]
[assembly: InternalsVisibleTo("Models.DocumentTranslation.Presenter.Tests")]

namespace DeepL.Models.DocumentTranslation
{
    internal class AssemblyInfo
    {
    }
}
