/*
 * Holds a hidden element's link target, link text, anchor name and link flag. BlockElement.Paint
 * reads these to emit link and anchor metafile comments. It uses the target when one is set and
 * falls back to the anchor name.
 */
using Brushes.Framework;

namespace Framework.Html
{
    internal class LinkElement : Element2
    {
        public LinkElement()
        {
            this.SetVisible(false);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetLinkTarget()
        {
            // Unset values come back as an empty string, never null, so callers can test them with
            // string.IsNullOrEmpty.
            if (this.linkTarget == null)
            {
                return string.Empty;
            }
            return this.linkTarget;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLinkTarget(string value)
        {
            this.linkTarget = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetLinkText()
        {
            if (this.linkText == null)
            {
                return string.Empty;
            }
            return this.linkText;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLinkText(string value)
        {
            this.linkText = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetAnchorName()
        {
            if (this.anchorName == null)
            {
                return string.Empty;
            }
            return this.anchorName;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetAnchorName(string value)
        {
            this.anchorName = value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool IsLink()
        {
            return this.isLink;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetIsLink(bool value)
        {
            this.isLink = value;
        }

        private string linkTarget;

        private string linkText;

        private string anchorName;

        /// <summary>
        /// Paint emits nothing for this element unless this flag is true.
        /// </summary>
        private bool isLink;
    }
}
