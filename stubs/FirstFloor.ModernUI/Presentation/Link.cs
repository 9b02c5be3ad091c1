// Stand-in for FirstFloor ModernUI (see Properties.cs): a named link to a page or an address.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FirstFloor.ModernUI.Presentation
{
    public class Link
    {
        public string DisplayName { get; set; }
        public Uri Source { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    public class LinkCollection : ObservableCollection<Link>
    {
        public LinkCollection() { }
        public LinkCollection(IEnumerable<Link> links) : base(links) { }
    }
}
