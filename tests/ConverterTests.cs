/*
 * Calls two design-time converters directly, without the site. One offers a fixed pair of strings.
 * The other lists controls found on a Page that sits in a component container.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Xunit;

namespace Evrefen.Web.UI.WebControls.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void CanBeNullControlsConverterOffersItsTwoValuesAndTakesOthers()
        {
            var converter = new CanBeNullControlsConverter();

            // Standard values are supported but not exclusive. A property grid therefore lists the
            // two strings yet still accepts any other text typed in.
            Assert.True(converter.GetStandardValuesSupported(null));
            Assert.Equal(new[] { "可为空", "必填" }, converter.GetStandardValues(null).Cast<string>());
            Assert.False(converter.GetStandardValuesExclusive(null));
        }

        [Fact]
        public void FormControlsConverterListsThePagesChildrenOfItsKinds()
        {
            var page = new Page();
            page.Controls.Add(new Label { ID = "Title" });
            page.Controls.Add(new TextBox { ID = "Name" });
            page.Controls.Add(new Panel { ID = "Body" });
            page.Controls.Add(new HtmlImage { ID = "Logo" });
            var container = new Container();
            container.Add(page);

            // The converter reaches the page only through the context's Container, so Context
            // returns the container and null for everything else.
            var values = new FormControlsConverter().GetStandardValues(new Context(container));

            // The TextBox is left out, while the Label, Panel and HtmlImage are listed by ID in
            // the order they were added.
            Assert.Equal(new[] { "Title", "Body", "Logo" }, values.Cast<string>());
        }

        /// <summary>
        /// A minimal ITypeDescriptorContext. Only Container carries data, and OnComponentChanging
        /// returns true so no change is vetoed.
        /// </summary>
        class Context : ITypeDescriptorContext
        {
            public Context(IContainer container) { Container = container; }
            public IContainer Container { get; }
            public object Instance => null;
            public PropertyDescriptor PropertyDescriptor => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type serviceType) => null;
        }
    }
}
