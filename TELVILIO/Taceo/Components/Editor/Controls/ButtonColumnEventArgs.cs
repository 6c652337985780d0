/*
 * Carries the row, column and resulting boolean of a button-column click to Click subscribers; all
 * three are fixed when constructed and only readable afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
    public class ButtonColumnEventArgs : EventArgs
    {
        private int m_rowNum;
        private int m_columnNum;
        /// <summary>
        /// DataGridButtonColumn passes the cell's value after the click toggled it, or false when
        /// the cell held DBNull.
        /// </summary>
        private bool m_buttonValue;

        public int Column
        {
            get
            {
                return this.m_columnNum;
            }
        }

        public int Row
        {
            get
            {
                return this.m_rowNum;
            }
        }

        public bool ButtonValue
        {
            get
            {
                return this.m_buttonValue;
            }
        }

        public ButtonColumnEventArgs(int rowNum, int columnNum, bool buttonValue)
        {
            this.m_rowNum = rowNum;
            this.m_columnNum = columnNum;
            this.m_buttonValue = buttonValue;
        }
    }
}
