using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Перечисления генераций бланков
    /// </summary>
    public enum SchemeGeneration
    {
        /// <summary>
        /// Устаревшая
        /// </summary>
        [DefaultValue("Устаревшая")]
        Oldest = -1,
        /// <summary>
        /// Старая 2010
        /// </summary>
        [DefaultValue("2010")]
        G2010 = 0,
        /// <summary>
        /// Новая 2011
        /// </summary>
        [DefaultValue("2011")]
        G2011 = 1,

        /// <summary>
        /// 2012
        /// </summary>
        [DefaultValue("2012")]
        G2012 = 2,
        /// <summary>
        /// 2013
        /// </summary>
        [DefaultValue("2013")]
        G2013 = 3,
        /// <summary>
        /// G2016 is 4 and follows 2013 directly; the number is an order, not a year.
        /// </summary>
        [DefaultValue("2016")]
        G2016 = 4

    }
}
