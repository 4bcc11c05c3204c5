/*
 * An ObservableCollection created already holding a sequence's items; only that constructor is
 * added.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Veiculos.Shared.Helpers
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
