/*
 * Rounding helpers for numbers given as a double or as any object whose string form parses as a
 * number. They round half away from zero by scaling by a power of ten, truncating, adding or
 * subtracting 5 in the extra digit and truncating again. RoundIntoTen chains RemoveDime into
 * ChineseRound2.
 */
using System;

namespace CalraRel.Core.Common.Extensions
{
    public static class RoundExtension
    {
       public static double ChineseRound(double dblnum, int numberprecision)
       {
           dblnum = Convert.ToDouble(dblnum.ToString());
           int intplus = dblnum > 0 ? 5 : -5;
           // Example with precision 2 and 2.345: truncating 2345 and adding 5 gives 2350, dividing
           // by 10 and truncating gives 235, and dividing by 100 gives 2.35.
           return (double)(Math.Truncate((Math.Truncate((decimal)dblnum * (decimal)Math.Pow(10, numberprecision + 1)) + intplus) / 10) / (decimal)Math.Pow(10, numberprecision));
       }

       public static decimal ChineseRound2(this object objnum, int numberprecision)
       {
           double result = 0;
           if (objnum != null)
           {
               // A null object or any parse failure leaves result at 0, so bad input returns 0.
               try
               {
                   double dblnum = double.Parse(objnum.ToString());
                   int intplus = dblnum > 0 ? 5 : -5;
                   result =  (double)(Math.Truncate((Math.Truncate((decimal)dblnum * (decimal)Math.Pow(10, numberprecision + 1)) + intplus) / 10) / (decimal)Math.Pow(10, numberprecision));
               }
               catch
               {
                   //ignore
               }
           }
           return decimal.Parse(result.ToString());
       }

       /// <summary>
       /// 保留一位小数
       /// </summary>
       /// <param name="objnum"></param>
       public static decimal RemoveCent(this object objnum)
       {
           // Keeps one decimal place through formatting, for example 3.14 becomes 3.1.
           return decimal.Parse(double.Parse(objnum.ToString()).ToString("#0.0"));
       }

       /// <summary>
       /// 向下取整，0到1之间取1
       /// </summary>
       /// <param name="objnum"></param>
       public static decimal RemoveDime(this object objnum)
       {
           var result = decimal.Parse(objnum.ToString());
           // Zero through one inclusive gives 1; others are floored, so 3.7 gives 3 and -0.5 gives
           // -1.
           if (result <= decimal.One && result >= decimal.Zero)
           {
               return 1;
           }
           return Math.Floor(result);
       }

       /// <summary>
       /// 整10
       /// </summary>
       /// <param name="objnum"></param>
       public static decimal RoundIntoTen(this object objnum)
       {
           // Rounds to the nearest ten: 1234.6 floors to 1234, then 12.34 rounds to 12.3, which
           // gives 1230.
           decimal result = ChineseRound2(RemoveDime(objnum)/100,1);
           return decimal.Parse(result.ToString())*100;
       }

       /// <summary>
       /// 入十
       /// </summary>
       /// <param name="objnum"></param>
       public static decimal IntoTen(this object objnum)
       {
           // The cast needs a boxed decimal. The result always moves up to the next multiple of
           // ten, so 20 gives 30.
           return (Math.Floor((decimal) objnum/(decimal) 10) + 1) * 10;
       }
    }
}
