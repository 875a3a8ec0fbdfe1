/*
 * Checks the XML commands built for the PosServer and the parsing of its XML replies. The builder
 * tests load each produced string with Load and read child elements of the root by name. The
 * expected ClientSign is recomputed by PayClientTests.Md5 over a query string of the lowercased
 * command, device serial, user id, password and key, so PosServerCommandBuilder and
 * OrderPackBuilder are held to one signing rule. The reply tests feed literal XML to the three
 * parsers and check the mapped fields. They also check that broken XML is passed to the error
 * callback and still yields a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TorveTor.Core.Common.Pay.Client.PosServer.Builder;
using TorveTor.Core.Common.Pay.Client.PosServer.Entity;
using TorveTor.Core.Common.Pay.Client.PosServer.Parser;
using Xunit;

namespace TorveTor.Tests
{
    /// <summary>
    /// The command XML TorveTor.Core.Common builds for the PosServer and the parsers of its replies.
    /// </summary>
    public class PosServerTests
    {
        [Fact]
        public void PayDeskCommandCarriesDogSignAndPayments()
        {
            // The DogNo asserted below is "12-A1", so the second and third arguments are joined
            // with a hyphen; checkOnly: true comes out as "Y", and UseMemberPrice, not set here,
            // comes out as "N".
            var xml = PosServerCommandBuilder.BuildPayDeskCommand("WEB", 12, "A1", "A08", "U1",
                new List<OrderPackPayData> { new OrderPackPayData { PayNo = "01", PayAmt = "88.00" } }, checkOnly: true);

            var cmd = Load(xml).DocumentElement;
            Assert.Equal("PayDesk", cmd["Command"].InnerText);
            Assert.Equal("12-A1", cmd["DogNo"].InnerText);
            Assert.Equal("Y", cmd["CheckOnly"].InnerText);
            Assert.Equal("N", cmd["UseMemberPrice"].InnerText);
            // The signed string uses the command in lower case and "0000" as user id and password,
            // not the "U1" passed above, with an empty devserial.
            Assert.Equal(PayClientTests.Md5("command=paydesk&devserial=&userid=0000&userpass=0000&skey=YOUR_SIGN_KEY"), cmd["ClientSign"].InnerText);
            // OrderPay's text is itself markup of Data elements, so it is wrapped in an r element
            // to load as one document whatever the number of Data elements.
            var pay = Load("<r>" + cmd["OrderPay"].InnerText + "</r>").DocumentElement["Data"];
            Assert.Equal("88.00", pay.GetAttribute("PayAmt"));
        }

        [Fact]
        public void OrderPackIsSignedLikeTheCommands()
        {
            var pack = new OrderPackBuilder
            {
                Command = "OrderPack", DevSerial = "", UserID = "0000", UserPass = "0000", DogNo = "12-A1", DeskNo = "A08",
                OrderDetail = new List<OrderPackDetail> { new OrderPackDetail { FoodNo = "0101", FoodName = "宫保鸡丁", SaleQty = "2" } },
            };
            // ClientSign is left out of the initializer and computed from Command, DevSerial,
            // UserID and UserPass, so the ClientSign element written by ToCommandXml carries it.
            pack.ClientSign = pack.GenClientSign();

            var cmd = Load(pack.ToCommandXml()).DocumentElement;
            // The static GenClientSign takes device serial, command, user id and password in that
            // order and must equal the instance result.
            Assert.Equal(PosServerCommandBuilder.GenClientSign("", "OrderPack", "0000", "0000"), pack.ClientSign);
            Assert.Equal(PayClientTests.Md5("command=orderpack&devserial=&userid=0000&userpass=0000&skey=YOUR_SIGN_KEY"), cmd["ClientSign"].InnerText);
            // CharSet is not set in the initializer; the builder writes gb2312 itself.
            Assert.Equal("gb2312", cmd["CharSet"].InnerText);
            // The attribute is named foodName with a lower-case f, and GetAttribute is
            // case-sensitive.
            Assert.Equal("宫保鸡丁", ((XmlElement)cmd.SelectSingleNode("OrderDetail/Data")).GetAttribute("foodName"));
        }

        [Fact]
        public void RepliesAreReadIntoDesksDishesAndTotals()
        {
            // Attribute names are mixed case (deskNo, roomno, TotalAmt); the second row has only
            // deskNo and still becomes a desk.
            var desks = new ClientDeskInfoParser().Parse("<ServerResult><ReturnList><Row deskNo=\"A08\" roomno=\"R1\" TotalAmt=\"88\" /><Row deskNo=\"A09\" /></ReturnList></ServerResult>");
            var dishes = new ClientSaleFoodInfoParser().Parse("<ServerResult><ReturnList><Row pluName=\"宫保鸡丁\" pluno=\"0101\" saleQty=\"2\" /></ReturnList></ServerResult>");
            // With ShouldAmt 0 the bill reports both CanPay and CanLeave.
            var bill = new ClientDeskPaymentInfoParser().Parse("<ServerResult><ReturnValue subamt=\"88\" ShouldAmt=\"0\" HavePaidAmt=\"0\" PosFlowNo=\"F1\" /></ServerResult>");

            Assert.Equal(new[] { "A08", "A09" }, desks.Select(d => d.DeskNo));
            Assert.Equal("R1", desks[0].RoomNo);
            Assert.Equal("88", desks[0].TotalAmt);
            Assert.Equal("0101", dishes.Single().FoodNo);
            Assert.Equal("宫保鸡丁", dishes[0].PluName);
            Assert.Equal("F1", bill.PosFlowNo);
            Assert.True(bill.CanPay);
            Assert.True(bill.CanLeave);
        }

        [Fact]
        public void BrokenReplyIsReportedAndGivesNothing()
        {
            var errors = new List<Exception>();

            // Truncated XML: the parse error goes to errors.Add and an empty list comes back.
            var desks = new ClientDeskInfoParser().Parse("<ServerResult><Row deskNo=", errors.Add);
            // Well-formed but without ReturnValue, this still gives a bill with ShouldAmt "0" and
            // CanLeave false. It adds the second reported error, one per parse.
            var bill = new ClientDeskPaymentInfoParser().Parse("<ServerResult />", errors.Add);

            Assert.Empty(desks);
            Assert.Equal("0", bill.ShouldAmt);
            Assert.False(bill.CanLeave);
            Assert.Equal(2, errors.Count);
        }

        static XmlDocument Load(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }
    }
}
