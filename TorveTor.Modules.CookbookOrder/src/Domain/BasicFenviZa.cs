/*
 * Builds text serial numbers for a point-of-sale terminal, one method per kind of number; each
 * returns an empty string when the terminal info or the stored rule is missing. Most methods fill
 * a BasicFlowRule template with the terminal's PosNo, a serial length, today's date as yyMMdd and
 * a type code. They hand the template to a BasicInfoRepository method and format whatever rule
 * comes back. The format is PosNo, then a type digit, then the timestamp, then SerialNum
 * left-padded with zeros to SerialNumLen. _posFenviZa supplies the terminal, and _repository
 * supplies the rules and serial values.
 */
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.Modules.CookbookOrder.Repositories;
using System;
using System.Linq;
using System.Text;

namespace TorveTor.Modules.CookbookOrder.Domain
{
    public class BasicFenviZa : IBasicFenviZa
    {
        public readonly IPosFenviZa _posFenviZa;
        public readonly BasicInfoRepository _repository;

        /// <summary>
        /// Both dependencies are stored as given; a null argument is not checked here and would
        /// only fail when a method first uses it.
        /// </summary>
        public BasicFenviZa( IPosFenviZa posFenviZa,
            BasicInfoRepository repository)
        {
            _posFenviZa = posFenviZa;
            _repository = repository;
        }

        public string GetTranFlowNo()
        {
            // The builder stays empty unless both the terminal info and the returned rule are
            // non-null, so an empty string means no number could be made.
            StringBuilder stringBuilder = new StringBuilder();
            PosInfo posInfo = _posFenviZa.GetPosInfo();
            if (posInfo != null)
            {
                // The template asks for type 0 with a four-digit serial. The PosNo, type and
                // timestamp that get printed come from the rule the repository returns, not from
                // this template.
                BasicFlowRule basicFlowRule = new BasicFlowRule
                {
                    PosNo = posInfo.PosNo,
                    SerialNumLen = 4,
                    Timestamp = DateTime.Now.ToString("yyMMdd"),
                    Type = 0
                };

                basicFlowRule = _repository.GetTranFlowRule(basicFlowRule);
                if (basicFlowRule != null)
                {
                    stringBuilder.Append(basicFlowRule.PosNo);
                    stringBuilder.Append(basicFlowRule.Type.ToString());
                    stringBuilder.Append(basicFlowRule.Timestamp);
                    // Pads the serial with leading zeros up to SerialNumLen: SerialNum 37 with
                    // SerialNumLen 4 gives 4 - 2 = 2 zeros, so the tail is "0037". When the serial
                    // already has SerialNumLen digits or more, the count is zero or negative and
                    // the loop never runs. The serial is then printed unpadded, so 12345 with
                    // length 4 stays "12345".
                    for (int i = basicFlowRule.SerialNumLen - basicFlowRule.SerialNum.ToString().Length; i > 0; i--)
                    {
                        stringBuilder.Append("0");
                    }
                    stringBuilder.Append(basicFlowRule.SerialNum);
                }
            }
            return stringBuilder.ToString();
        }


        public string GetFlowNo()
        {
            StringBuilder stringBuilder = new StringBuilder();
            PosInfo posInfo = _posFenviZa.GetPosInfo();
            if (posInfo != null)
            {
                // Same pattern as GetTranFlowNo, but with type 7 and GetFlowRule.
                BasicFlowRule basicFlowRule = new BasicFlowRule
                {
                    PosNo = posInfo.PosNo,
                    SerialNumLen = 4,
                    Timestamp = DateTime.Now.ToString("yyMMdd"),
                    Type = 7
                };

                basicFlowRule = _repository.GetFlowRule(basicFlowRule);
                if (basicFlowRule != null)
                {
                    stringBuilder.Append(basicFlowRule.PosNo);
                    stringBuilder.Append(basicFlowRule.Type.ToString());
                    stringBuilder.Append(basicFlowRule.Timestamp);
                    for (int i = basicFlowRule.SerialNumLen - basicFlowRule.SerialNum.ToString().Length; i > 0; i--)
                    {
                        stringBuilder.Append("0");
                    }
                    stringBuilder.Append(basicFlowRule.SerialNum);
                }
            }
            return stringBuilder.ToString();
        }


        public string GetShiftFlowNo()
        {
            StringBuilder stringBuilder = new StringBuilder();
            PosInfo posInfo = _posFenviZa.GetPosInfo();
            if (posInfo != null)
            {
                // A type 2 template with a four-digit serial, sent to GetShiftFlowRule.
                BasicFlowRule basicFlowRule = new BasicFlowRule
                {
                    PosNo = posInfo.PosNo,
                    SerialNumLen = 4,
                    Timestamp = DateTime.Now.ToString("yyMMdd"),
                    Type = 2
                };

                basicFlowRule = _repository.GetShiftFlowRule(basicFlowRule);
                if (basicFlowRule != null)
                {
                    stringBuilder.Append(basicFlowRule.PosNo);
                    stringBuilder.Append(basicFlowRule.Type.ToString());
                    stringBuilder.Append(basicFlowRule.Timestamp);
                    for (int i = basicFlowRule.SerialNumLen - basicFlowRule.SerialNum.ToString().Length; i > 0; i--)
                    {
                        stringBuilder.Append("0");
                    }
                    stringBuilder.Append(basicFlowRule.SerialNum);
                }
            }
            return stringBuilder.ToString();
        }


        public string GetTakeawayFlowNo()
        {
            StringBuilder stringBuilder = new StringBuilder();
            PosInfo posInfo = _posFenviZa.GetPosInfo();
            if (posInfo != null)
            {
                // A type 6 template with a four-digit serial, sent to GetTakeawayFlowRule.
                BasicFlowRule basicFlowRule = new BasicFlowRule
                {
                    PosNo = posInfo.PosNo,
                    SerialNumLen = 4,
                    Timestamp = DateTime.Now.ToString("yyMMdd"),
                    Type = 6
                };

                basicFlowRule = _repository.GetTakeawayFlowRule(basicFlowRule);
                if (basicFlowRule != null)
                {
                    stringBuilder.Append(basicFlowRule.PosNo);
                    stringBuilder.Append(basicFlowRule.Type.ToString());
                    stringBuilder.Append(basicFlowRule.Timestamp);
                    for (int i = basicFlowRule.SerialNumLen - basicFlowRule.SerialNum.ToString().Length; i > 0; i--)
                    {
                        stringBuilder.Append("0");
                    }
                    stringBuilder.Append(basicFlowRule.SerialNum);
                }
            }
            return stringBuilder.ToString();
        }

        public string GetCurrentShiftFlowNo()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Only the presence of terminal info is checked. The rule comes whole from
            // GetCurrentShiftFlowRule with no template, so PosNo, type, timestamp and length are
            // whatever the repository returns rather than today's values.
            if (_posFenviZa.GetPosInfo() != null)
            {
                BasicFlowRule basicFlowRule = _repository.GetCurrentShiftFlowRule();
                if (basicFlowRule != null)
                {
                    stringBuilder.Append(basicFlowRule.PosNo);
                    stringBuilder.Append(basicFlowRule.Type.ToString());
                    stringBuilder.Append(basicFlowRule.Timestamp);
                    for (int i = basicFlowRule.SerialNumLen - basicFlowRule.SerialNum.ToString().Length; i > 0; i--)
                    {
                        stringBuilder.Append("0");
                    }
                    stringBuilder.Append(basicFlowRule.SerialNum);
                }
            }
            return stringBuilder.ToString();
        }


        public string GetPayTranFlowNo()
        {
            StringBuilder stringBuilder = new StringBuilder();
            PosInfo posInfo = _posFenviZa.GetPosInfo();
            if (posInfo != null)
            {
                // A five-digit serial with type 1.
                BasicFlowRule basicFlowRule = new BasicFlowRule
                {
                    PosNo = posInfo.PosNo,
                    SerialNumLen = 5,
                    Timestamp = DateTime.Now.ToString("yyMMdd"),
                    Type = 1
                };

                basicFlowRule = _repository.GetPayTranFlowRule(basicFlowRule);
                if (basicFlowRule != null)
                {
                    stringBuilder.Append(basicFlowRule.PosNo);
                    // The type digit is the literal 1 rather than the returned rule's Type, so
                    // this position stays 1 whatever Type the repository sends back.
                    stringBuilder.Append(1);
                    stringBuilder.Append(basicFlowRule.Timestamp);
                    for (int i = basicFlowRule.SerialNumLen - basicFlowRule.SerialNum.ToString().Length; i > 0; i--)
                    {
                        stringBuilder.Append("0");
                    }
                    stringBuilder.Append(basicFlowRule.SerialNum);
                }
            }
            return stringBuilder.ToString();
        }

        public string GetKitMasterFlowNo()
        {
            StringBuilder stringBuilder = new StringBuilder();
            PosInfo posInfo = _posFenviZa.GetPosInfo();
            if (posInfo != null)
            {
                // Builds the same type 1, five-digit template as GetPayTranFlowNo and calls the
                // same GetPayTranFlowRule method; only the printed type digit differs.
                BasicFlowRule basicFlowRule = new BasicFlowRule
                {
                    PosNo = posInfo.PosNo,
                    SerialNumLen = 5,
                    Timestamp = DateTime.Now.ToString("yyMMdd"),
                    Type = 1
                };

                basicFlowRule = _repository.GetPayTranFlowRule(basicFlowRule);
                if (basicFlowRule != null)
                {
                    stringBuilder.Append(basicFlowRule.PosNo);
                    // Prints 5 as the type digit, so numbers from this method and from
                    // GetPayTranFlowNo differ in that position even when the rest matches.
                    stringBuilder.Append(5);
                    stringBuilder.Append(basicFlowRule.Timestamp);
                    for (int i = basicFlowRule.SerialNumLen - basicFlowRule.SerialNum.ToString().Length; i > 0; i--)
                    {
                        stringBuilder.Append("0");
                    }
                    stringBuilder.Append(basicFlowRule.SerialNum);
                }
            }
            return stringBuilder.ToString();
        }

        public string GetCardTranFlowRule()
        {
            StringBuilder stringBuilder = new StringBuilder();
            PosInfo posInfo = _posFenviZa.GetPosInfo();
            if (posInfo != null)
            {
                // A type 3 template with a five-digit serial, sent to GetCardTranFlowRule; the
                // literal 3 is printed as the type digit.
                BasicFlowRule basicFlowRule = new BasicFlowRule
                {
                    PosNo = posInfo.PosNo,
                    SerialNumLen = 5,
                    Timestamp = DateTime.Now.ToString("yyMMdd"),
                    Type = 3
                };

                basicFlowRule = _repository.GetCardTranFlowRule(basicFlowRule);
                if (basicFlowRule != null)
                {
                    stringBuilder.Append(basicFlowRule.PosNo);
                    stringBuilder.Append(3);
                    stringBuilder.Append(basicFlowRule.Timestamp);
                    for (int i = basicFlowRule.SerialNumLen - basicFlowRule.SerialNum.ToString().Length; i > 0; i--)
                    {
                        stringBuilder.Append("0");
                    }
                    stringBuilder.Append(basicFlowRule.SerialNum);
                }
            }
            return stringBuilder.ToString();
        }

        public string GetCardTranFlowHDRule()
        {
            StringBuilder stringBuilder = new StringBuilder();
            PosInfo posInfo = _posFenviZa.GetPosInfo();
            if (posInfo != null)
            {
                // A type 4 template with a five-digit serial, sent to GetCardTranFlowHDRule, with
                // 4 printed as the type digit.
                BasicFlowRule basicFlowRule = new BasicFlowRule
                {
                    PosNo = posInfo.PosNo,
                    SerialNumLen = 5,
                    Timestamp = DateTime.Now.ToString("yyMMdd"),
                    Type = 4
                };

                basicFlowRule = _repository.GetCardTranFlowHDRule(basicFlowRule);
                if (basicFlowRule != null)
                {
                    stringBuilder.Append(basicFlowRule.PosNo);
                    stringBuilder.Append(4);
                    stringBuilder.Append(basicFlowRule.Timestamp);
                    for (int i = basicFlowRule.SerialNumLen - basicFlowRule.SerialNum.ToString().Length; i > 0; i--)
                    {
                        stringBuilder.Append("0");
                    }
                    stringBuilder.Append(basicFlowRule.SerialNum);
                }
            }
            return stringBuilder.ToString();
        }

        public static string GuidTo16String()
        {
            // Starts at 1 and multiplies by each of the 16 GUID bytes plus one; adding one keeps a
            // zero byte from zeroing the whole product.
            long num = 1L;
            byte[] guidByteArray = Guid.NewGuid().ToByteArray();
            foreach (byte num2 in guidByteArray)
            {
                // In C#'s default unchecked context the long product wraps around instead of
                // throwing, so the resulting decimal string varies in length and can start with a
                // minus sign.
                num = (num2 + 1) * num;
            }
            return num.ToString();
        }

        public int GetTakeawaySerialNum()
        {
            // Passes the repository's value straight through, with no terminal check.
            return _repository.GetTakeawaySerialNum();
        }


        public string GetTranFlowNoByNum(string num)
        {
            // Reads PosNo without a null check, so if GetPosInfo returns null this throws a
            // NullReferenceException rather than returning an empty string as the other builders
            // do.
            PosInfo posInfo = _posFenviZa.GetPosInfo();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(posInfo.PosNo);
            // Uses type digit 0 and today's date like GetTranFlowNo, but appends num exactly as
            // given, without padding or a repository lookup. For num "0037" the tail is "0037",
            // and for "37" it is just "37".
            stringBuilder.Append(0.ToString());
            stringBuilder.Append(DateTime.Now.ToString("yyMMdd"));
            stringBuilder.Append(num);

            return stringBuilder.ToString();
        }
    }
}
