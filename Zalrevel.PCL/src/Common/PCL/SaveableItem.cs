/*
 * Base for items saved as JSON: Filename names the stored file without its .json suffix, and
 * Updated is serialized along with the item.
 */
using System;

namespace Zalrevel.Common.PCL
{
    public class SaveableItem
    {
        string _filename;
        public virtual string Filename
        {
            get => _filename;
            set => _filename=value;
        }

        DateTime _updated;
        public virtual DateTime Updated
        {
            get => _updated;
            set => _updated = value;
        }
    }
}
