/*
 * Base node of the menu tree: each element has display info, a child list and a parent, and
 * subclasses supply its id.
 */
using System.Collections.Generic;

namespace GUIModel.Model
{
    /// <summary>
    /// Базовый класс для всех элементов графического интерфейса
    /// </summary>
    public abstract class GUIElement
    {
        private GUIElement parent;
        public abstract string GetId();

        public IList<GUIElement> Childs { get; internal set; }
        public UIElementInfo UIElement { get; set; }

        public GUIElement()
        {
            Childs = new List<GUIElement>();
        }

        public GUIElement Parent
        {
            get { return parent; }
            // Setting Parent also appends this element to the new parent's Childs, which is how
            // the tree gets linked in both directions.
            set
            {
                parent = value;
                parent.Childs.Add(this);
            }
        }
    }
}
