/*
 * Plain data holder grouping a position, text, identifier and font settings.
 */
namespace CoreMain
{
    using System.Drawing;
    using System.Windows.Forms;

    public class PositionStorage
    {
        public int posX;
        public int posY;

        public string theText;
        public string uniqueID;

        public int fontSize;

        /// <summary>
        /// New instances start bold and blue until a caller sets these fields.
        /// </summary>
        public bool isBold = true;
        public Color fontColor = Color.Blue;
    }
}
