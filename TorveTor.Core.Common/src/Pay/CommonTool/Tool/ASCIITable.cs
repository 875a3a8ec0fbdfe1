/*
 * Exposes 128 read-only static integer properties, one for each value from 0 to 127, in the order
 * of the ASCII code table that the region names. Each getter returns a fixed literal, so there is
 * no state, no call order and nothing to initialize.
 */
namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    /// <summary>
    /// These are properties, not const fields, so their values are not compile-time constants. They
    /// cannot be used as switch case labels, attribute arguments or default parameter values, and
    /// each read is a getter call.
    /// </summary>
    public class ASCIITable
    {
        #region ASCII 码表
        /// <summary>
        /// A name made of AT plus a number returns that same number. AT0 through AT31 cover the
        /// first 32 values with no gaps.
        /// </summary>
        public static int AT0
        {
            get
            {
                // The getter returns a literal rather than a stored field, so no code can change
                // the value at run time, and the class has no static data to set up.
                return 0000;
            }
        }

        public static int AT1
        {
            get
            {
                return 0001;
            }
        }

        public static int AT2
        {
            get
            {
                return 0002;
            }
        }

        public static int AT3
        {
            get
            {
                return 0003;
            }
        }

        public static int AT4
        {
            get
            {
                return 0004;
            }
        }

        public static int AT5
        {
            get
            {
                return 0005;
            }
        }

        public static int AT6
        {
            get
            {
                return 0006;
            }
        }

        public static int AT7
        {
            get
            {
                return 0007;
            }
        }

        public static int AT8
        {
            get
            {
                return 0008;
            }
        }

        public static int AT9
        {
            get
            {
                return 0009;
            }
        }

        public static int AT10
        {
            get
            {
                // The leading zeros in these literals do not make them octal, because C# has no
                // octal literal syntax. 0010 is the decimal value ten, and the same holds for
                // every padded literal in this class.
                return 0010;
            }
        }

        public static int AT11
        {
            get
            {
                return 0011;
            }
        }

        public static int AT12
        {
            get
            {
                return 0012;
            }
        }

        public static int AT13
        {
            get
            {
                return 0013;
            }
        }

        public static int AT14
        {
            get
            {
                return 0014;
            }
        }

        public static int AT15
        {
            get
            {
                return 0015;
            }
        }

        public static int AT16
        {
            get
            {
                return 0016;
            }
        }

        public static int AT17
        {
            get
            {
                return 0017;
            }
        }

        public static int AT18
        {
            get
            {
                return 0018;
            }
        }

        public static int AT19
        {
            get
            {
                return 0019;
            }
        }

        public static int AT20
        {
            get
            {
                return 0020;
            }
        }

        public static int AT21
        {
            get
            {
                return 0021;
            }
        }

        public static int AT22
        {
            get
            {
                return 0022;
            }
        }

        public static int AT23
        {
            get
            {
                return 0023;
            }
        }

        public static int AT24
        {
            get
            {
                return 0024;
            }
        }

        public static int AT25
        {
            get
            {
                return 0025;
            }
        }

        public static int AT26
        {
            get
            {
                return 0026;
            }
        }

        public static int AT27
        {
            get
            {
                return 0027;
            }
        }

        public static int AT28
        {
            get
            {
                return 0028;
            }
        }

        public static int AT29
        {
            get
            {
                return 0029;
            }
        }

        public static int AT30
        {
            get
            {
                return 0030;
            }
        }

        /// <summary>
        /// AT31 ends the first run of numeric names. The value 32 that follows is exposed only
        /// through AT_Space.
        /// </summary>
        public static int AT31
        {
            get
            {
                return 0031;
            }
        }

        /// <summary>
        /// This is the first property whose name does not carry its value. It returns 32 and sits
        /// between AT31 and AT33, so code that builds member names from numbers must not expect an
        /// AT32 member.
        /// </summary>
        public static int AT_Space
        {
            get
            {
                return 0032;
            }
        }

        /// <summary>
        /// Numeric naming resumes here and runs unbroken through AT47, which covers the values
        /// between AT_Space and the digit properties.
        /// </summary>
        public static int AT33
        {
            get
            {
                return 0033;
            }
        }

        public static int AT34
        {
            get
            {
                return 0034;
            }
        }

        public static int AT35
        {
            get
            {
                return 0035;
            }
        }

        public static int AT36
        {
            get
            {
                return 0036;
            }
        }

        public static int AT37
        {
            get
            {
                return 0037;
            }
        }

        public static int AT38
        {
            get
            {
                return 0038;
            }
        }

        public static int AT39
        {
            get
            {
                return 0039;
            }
        }

        public static int AT40
        {
            get
            {
                return 0040;
            }
        }

        public static int AT41
        {
            get
            {
                return 0041;
            }
        }

        public static int AT42
        {
            get
            {
                return 0042;
            }
        }

        public static int AT43
        {
            get
            {
                return 0043;
            }
        }

        public static int AT44
        {
            get
            {
                return 0044;
            }
        }

        public static int AT45
        {
            get
            {
                return 0045;
            }
        }

        public static int AT46
        {
            get
            {
                return 0046;
            }
        }

        public static int AT47
        {
            get
            {
                return 0047;
            }
        }

        /// <summary>
        /// AT_0 through AT_9 are named after digit characters, not after their values. AT_0 returns
        /// 48 while AT0 returns 0, so the underscore changes the meaning entirely.
        /// </summary>
        public static int AT_0
        {
            get
            {
                return 0048;
            }
        }

        public static int AT_1
        {
            get
            {
                return 0049;
            }
        }

        public static int AT_2
        {
            get
            {
                return 0050;
            }
        }

        public static int AT_3
        {
            get
            {
                return 0051;
            }
        }

        public static int AT_4
        {
            get
            {
                return 0052;
            }
        }

        public static int AT_5
        {
            get
            {
                return 0053;
            }
        }

        public static int AT_6
        {
            get
            {
                return 0054;
            }
        }

        public static int AT_7
        {
            get
            {
                return 0055;
            }
        }

        public static int AT_8
        {
            get
            {
                return 0056;
            }
        }

        /// <summary>
        /// The ten digit properties are consecutive, so a digit's numeric value is its code minus
        /// AT_0: AT_7 - AT_0 = 55 - 48 = 7, and AT_9 - AT_0 = 9.
        /// </summary>
        public static int AT_9
        {
            get
            {
                return 0057;
            }
        }

        /// <summary>
        /// Values 58 to 64 fall between the digit run and the uppercase letter run, and they use
        /// plain numeric names again.
        /// </summary>
        public static int AT58
        {
            get
            {
                return 0058;
            }
        }

        public static int AT59
        {
            get
            {
                return 0059;
            }
        }

        public static int AT60
        {
            get
            {
                return 0060;
            }
        }

        public static int AT61
        {
            get
            {
                return 0061;
            }
        }

        public static int AT62
        {
            get
            {
                return 0062;
            }
        }

        public static int AT63
        {
            get
            {
                return 0063;
            }
        }

        /// <summary>
        /// AT64 lies directly below AT_A, so a value v falls in the uppercase run exactly when AT_A
        /// &lt;= v &lt;= AT_Z, which is 65 to 90.
        /// </summary>
        public static int AT64
        {
            get
            {
                return 0064;
            }
        }

        /// <summary>
        /// AT_A through AT_Z return 65 through 90 in alphabetical order, so a letter's position in
        /// the alphabet is its code minus AT_A: AT_E - AT_A = 69 - 65 = 4.
        /// </summary>
        public static int AT_A
        {
            get
            {
                return 0065;
            }
        }

        public static int AT_B
        {
            get
            {
                return 0066;
            }
        }

        public static int AT_C
        {
            get
            {
                return 0067;
            }
        }

        public static int AT_D
        {
            get
            {
                return 0068;
            }
        }

        public static int AT_E
        {
            get
            {
                return 0069;
            }
        }

        public static int AT_F
        {
            get
            {
                return 0070;
            }
        }

        public static int AT_G
        {
            get
            {
                return 0071;
            }
        }

        public static int AT_H
        {
            get
            {
                return 0072;
            }
        }

        public static int AT_I
        {
            get
            {
                return 0073;
            }
        }

        public static int AT_J
        {
            get
            {
                return 0074;
            }
        }

        public static int AT_K
        {
            get
            {
                return 0075;
            }
        }

        public static int AT_L
        {
            get
            {
                return 0076;
            }
        }

        public static int AT_M
        {
            get
            {
                return 0077;
            }
        }

        public static int AT_N
        {
            get
            {
                return 0078;
            }
        }

        public static int AT_O
        {
            get
            {
                return 0079;
            }
        }

        public static int AT_P
        {
            get
            {
                return 0080;
            }
        }

        public static int AT_Q
        {
            get
            {
                return 0081;
            }
        }

        public static int AT_R
        {
            get
            {
                return 0082;
            }
        }

        public static int AT_S
        {
            get
            {
                return 0083;
            }
        }

        public static int AT_T
        {
            get
            {
                return 0084;
            }
        }

        public static int AT_U
        {
            get
            {
                return 0085;
            }
        }

        public static int AT_V
        {
            get
            {
                return 0086;
            }
        }

        public static int AT_W
        {
            get
            {
                return 0087;
            }
        }

        public static int AT_X
        {
            get
            {
                return 0088;
            }
        }

        public static int AT_Y
        {
            get
            {
                return 0089;
            }
        }

        /// <summary>
        /// AT_Z ends the uppercase run at 90. The next value, 91, belongs to AT91 and not to a
        /// letter.
        /// </summary>
        public static int AT_Z
        {
            get
            {
                return 0090;
            }
        }

        /// <summary>
        /// Values 91 to 96 separate the uppercase and lowercase runs, so the two letter runs are
        /// not adjacent and one range check cannot cover both.
        /// </summary>
        public static int AT91
        {
            get
            {
                return 0091;
            }
        }

        public static int AT92
        {
            get
            {
                return 0092;
            }
        }

        public static int AT93
        {
            get
            {
                return 0093;
            }
        }

        public static int AT94
        {
            get
            {
                return 0094;
            }
        }

        public static int AT95
        {
            get
            {
                return 0095;
            }
        }

        /// <summary>
        /// AT96 lies directly below AT_a, so the lowercase range check is AT_a &lt;= v &lt;= AT_z,
        /// which is 97 to 122.
        /// </summary>
        public static int AT96
        {
            get
            {
                return 0096;
            }
        }

        /// <summary>
        /// The lowercase properties match the uppercase ones at a fixed offset: AT_a - AT_A = 97 -
        /// 65 = 32, and AT_z - AT_Z = 122 - 90 = 32. Converting between the two cases adds or
        /// subtracts 32 for these 26 values.
        /// </summary>
        public static int AT_a
        {
            get
            {
                return 0097;
            }
        }

        public static int AT_b
        {
            get
            {
                return 0098;
            }
        }

        public static int AT_c
        {
            get
            {
                return 0099;
            }
        }

        public static int AT_d
        {
            get
            {
                // From here the literals have three significant digits, so only one leading zero
                // pads them. The value is still plain decimal: 0100 is one hundred.
                return 0100;
            }
        }

        public static int AT_e
        {
            get
            {
                return 0101;
            }
        }

        public static int AT_f
        {
            get
            {
                return 0102;
            }
        }

        public static int AT_g
        {
            get
            {
                return 0103;
            }
        }

        public static int AT_h
        {
            get
            {
                return 0104;
            }
        }

        public static int AT_i
        {
            get
            {
                return 0105;
            }
        }

        public static int AT_j
        {
            get
            {
                return 0106;
            }
        }

        public static int AT_k
        {
            get
            {
                return 0107;
            }
        }

        public static int AT_l
        {
            get
            {
                return 0108;
            }
        }

        public static int AT_m
        {
            get
            {
                return 0109;
            }
        }

        public static int AT_n
        {
            get
            {
                return 0110;
            }
        }

        public static int AT_o
        {
            get
            {
                return 0111;
            }
        }

        public static int AT_p
        {
            get
            {
                return 0112;
            }
        }

        public static int AT_q
        {
            get
            {
                return 0113;
            }
        }

        public static int AT_r
        {
            get
            {
                return 0114;
            }
        }

        public static int AT_s
        {
            get
            {
                return 0115;
            }
        }

        public static int AT_t
        {
            get
            {
                return 0116;
            }
        }

        public static int AT_u
        {
            get
            {
                return 0117;
            }
        }

        public static int AT_v
        {
            get
            {
                return 0118;
            }
        }

        public static int AT_w
        {
            get
            {
                return 0119;
            }
        }

        public static int AT_x
        {
            get
            {
                return 0120;
            }
        }

        public static int AT_y
        {
            get
            {
                return 0121;
            }
        }

        /// <summary>
        /// AT_z closes the lowercase run at 122. AT_z - AT_a = 25, the same span as AT_Z - AT_A,
        /// matching 26 letters in each run.
        /// </summary>
        public static int AT_z
        {
            get
            {
                return 0122;
            }
        }

        /// <summary>
        /// AT123 through AT126 return the values after the lowercase letters and use numeric names
        /// again.
        /// </summary>
        public static int AT123
        {
            get
            {
                return 0123;
            }
        }

        public static int AT124
        {
            get
            {
                return 0124;
            }
        }

        public static int AT125
        {
            get
            {
                return 0125;
            }
        }

        public static int AT126
        {
            get
            {
                return 0126;
            }
        }

        /// <summary>
        /// AT_DEL is the last property and returns 127, the highest value in the class. Every value
        /// here lies between 0 and 127, so each fits in a signed or an unsigned byte.
        /// </summary>
        public static int AT_DEL
        {
            get
            {
                return 0127;
            }
        }
        #endregion
    }
}
