/*
 * Fixed catalog of known top-board firmware versions. Each version carries a number, a date value
 * and the expected hex-file line count, hex-file byte length and ini parameter count. The
 * comparison operators order versions by Number only. The explicit cast from int looks a number up
 * in the catalog and yields null for unknown numbers. The constructor is internal, so code outside
 * the assembly only gets the catalog entries.
 */
using System;
using System.Collections.ObjectModel;

namespace Ied
{
    [Serializable]
    public class EnipTopBoardVersion
    {
        /// <summary>
        /// The argument order is number, date, hex line count, hex byte length, ini count; the line
        /// count comes before the byte length.
        /// </summary>
        public static readonly EnipTopBoardVersion First        = new EnipTopBoardVersion(1020305, 12102008, 342, 5474, 1116);
        public static readonly EnipTopBoardVersion SecondRare   = new EnipTopBoardVersion(1100003, 18032009, 343, 5476, 1123);
        public static readonly EnipTopBoardVersion Second       = new EnipTopBoardVersion(1101003, 06042009, 343, 5476, 1123);
        public static readonly EnipTopBoardVersion Third        = new EnipTopBoardVersion(1101004, 21122009, 343, 5476, 1123);
        public static readonly EnipTopBoardVersion ThirdModified= new EnipTopBoardVersion(1102004, 24032010, 343, 5476, 1123);
        public static readonly EnipTopBoardVersion Monster      = new EnipTopBoardVersion(2012003000, 10112010, 883, 14124, 2986);
		public static readonly EnipTopBoardVersion SchM120		= new EnipTopBoardVersion(2112003001, 29062011, 235, 3748,  900);
		
        /// <summary>
        /// The list is not in Number order (SchM120 has the largest number but is last). All
        /// numbers are distinct, so the order affects only enumeration, not lookup.
        /// </summary>
        private static ReadOnlyCollection<EnipTopBoardVersion> knownVersions =
            new ReadOnlyCollection<EnipTopBoardVersion>(
                new EnipTopBoardVersion[]{
                        EnipTopBoardVersion.Monster,
                        EnipTopBoardVersion.ThirdModified,
                        EnipTopBoardVersion.Third,
                        EnipTopBoardVersion.Second,
                        EnipTopBoardVersion.SecondRare,
                        EnipTopBoardVersion.First,
						EnipTopBoardVersion.SchM120
                    }
            );

        public int Number { get; private set; }
        public int Date { get; private set; }

        public int HexFileByteLength { get; private set; }
        public int HexFileLineCount { get; private set; }
        public int IniParametersCount { get; private set; }

        internal EnipTopBoardVersion(int number, int date, int hexFileLineCount, int hexFileByteLength, int iniParametersCount)
        {
            this.Number = number;
            this.Date = date;
            this.HexFileLineCount = hexFileLineCount;
            this.HexFileByteLength = hexFileByteLength;
            this.IniParametersCount = iniParametersCount;
        }


        /// <summary>
        /// Both operands are dereferenced, so a null from an unknown cast makes these operators
        /// throw NullReferenceException.
        /// </summary>
        public static bool operator >(EnipTopBoardVersion p1, EnipTopBoardVersion p2)
        {
            return p1.Number > p2.Number;
        }

        public static bool operator >=(EnipTopBoardVersion p1, EnipTopBoardVersion p2)
        {
            return p1.Number >= p2.Number;
        }

        public static bool operator <(EnipTopBoardVersion p1, EnipTopBoardVersion p2)
        {
            return p1.Number < p2.Number;
        }

        public static bool operator <=(EnipTopBoardVersion p1, EnipTopBoardVersion p2)
        {
            return p1.Number <= p2.Number;
        }

        /// <summary>
        /// Linear search. For example, 1101004 returns Third and 1101005 returns null.
        /// </summary>
        public static explicit operator EnipTopBoardVersion(int p)
        {
            foreach (EnipTopBoardVersion etbv in EnipTopBoardVersion.KnownVersions)
                if (etbv.Number == p)
                        return etbv;

            return null;
        }

        public static ReadOnlyCollection<EnipTopBoardVersion> KnownVersions
        {
            get { return EnipTopBoardVersion.knownVersions; }
        }
    }
}
