// Stand-in for Blend's ed:Arc (Microsoft.Expression.Drawing, xmlns http://schemas.microsoft.com/expression/2010/drawing,
// not served by any registry). The markup that uses it sets only its name, so it draws no geometry.
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]

namespace Microsoft.Expression.Shapes
{
    public sealed class Arc : Shape
    {
        protected override Geometry DefiningGeometry => Geometry.Empty;
    }
}
