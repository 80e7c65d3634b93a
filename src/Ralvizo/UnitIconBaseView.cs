/*
 * Unit icon view that stores the model passed to Initialize and inherits long-tap support.
 */
using UnityEngine;

namespace Ralvizo
{
    public class UnitIconBaseView : UnitIconLongTapView
    {
        public UnitIconButtonModel unitIconButtonModel;

        public void Initialize(UnitIconButtonModel model)
        {
            unitIconButtonModel = model;
        }

    }
}
