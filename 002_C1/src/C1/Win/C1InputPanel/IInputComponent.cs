/*
 * Describes a component that reports whether it is initializing and what container it is in, hands
 * out its child components and elements, and gives an editor its offered new item types, a default
 * type index and a caption.
 */
#region

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Brushes.Framework;

#endregion

namespace C1.Win.C1InputPanel {
    #region IInputComponent

    internal interface IInputComponent {
        #region Methods
        
        bool Initializing { get; }
        IContainer Container { get; }

        InputComponentCollection GetComponents();
        ElementCollection GetElements();

        NewItemType[] GetEditorNewItemTypes();
        int GetDefaultNewTypeIndex();

        string GetEditorCaption();
        #endregion
    }

    #endregion
}
