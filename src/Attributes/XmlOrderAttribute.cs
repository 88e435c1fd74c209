/*
 * Declares a property-only attribute carrying an integer Position.
 */
using QuavaVex.Attributes;
using System;
using System.Collections.Generic;

namespace QuavaVex.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlOrderAttribute : Attribute
    {
        private int order;
        /// <summary>
        /// Position stays 0 unless set as a named argument, for example [XmlOrder(Position = 3)],
        /// since the constructor assigns nothing.
        /// </summary>
        public int Position
        {
            get
            {
                return order;
            }
            set
            {
                order = value;
            }
        }

        private List<int> elements;
        public List<int> Elements
        {
            get
            {
                return elements;
            }
        }

        public XmlOrderAttribute()
        {

        }
    }
}
