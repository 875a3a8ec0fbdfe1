/*
 * Keeps a separate running serial number for each category in the SQLite BasicFlowRuleTable, where
 * the category is the Type code, and returns the updated value to the caller. Each updating method
 * opens its own data context and finds the first row of its Type. If the stored Timestamp equals
 * today's date as yyMMdd, it raises SerialNum; otherwise it resets SerialNum to the caller's
 * value. If no row exists, it inserts one built from the caller's model. The change is saved
 * before a detached model copy is returned. Two read-only methods report the Type 2 and Type 6
 * rows without changing them.
 */
using TorveTor.DataAccess.CookbookOrder;
using TorveTor.DataAccess.CookbookOrder.Entities;
using TorveTor.IModuleServices.CookbookOrder.Models;
using System;
using System.Linq;

namespace TorveTor.Modules.CookbookOrder.Repositories
{
    /// <summary>
    /// Holds no fields, because every method creates and disposes its own SQLiteDataContext. The
    /// rows of BasicFlowRuleTable are the only state shared between calls. Each method looks up its
    /// Type code as a single row through FirstOrDefault.
    /// </summary>
    public class BasicInfoRepository
    {
        /// <summary>
        /// 获取交易流水编号
        /// </summary>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.BasicFlowRule GetTranFlowRule(IModuleServices.CookbookOrder.Models.BasicFlowRule basicFlowRule)
        {
            // The context lives only for this call. If an exception is thrown before SaveChanges,
            // the tracked change is dropped along with the context.
            using (var dataContext = new SQLiteDataContext())
            {
                // Selects the Type 0 row. If several rows share Type 0, only the first one
                // returned is read and updated.
                var entity = dataContext.BasicFlowRuleTable.Where(p => p.Type == 0).FirstOrDefault();
                if (entity != null)
                {
                    // Same-day check: the stored Timestamp must equal today's local date formatted
                    // as yyMMdd, compared as a string. Only a match continues the count. Any other
                    // stored value, including one written in a different format, starts a new
                    // sequence.
                    if (entity.Timestamp == DateTime.Now.ToString("yyMMdd"))
                    {
                        // Example: a stored SerialNum of 41 with today's Timestamp becomes 42, and
                        // that value is both saved and returned.
                        entity.SerialNum += 1;
                    }
                    else
                    {
                        // On a new day, or with any non-matching Timestamp, the count restarts
                        // from the caller's SerialNum. For example, a caller passing 1 gets 1
                        // back, whatever the stored value was.
                        entity.SerialNum = basicFlowRule.SerialNum;
                    }

                    // Both branches write the caller's Timestamp here. The next call compares this
                    // stored value against today's date, so it decides whether that call
                    // increments or resets.
                    entity.Timestamp = basicFlowRule.Timestamp;
                    // Only ModifyDate is refreshed on update; CreateDate keeps the value set at
                    // insert.
                    entity.ModifyDate = DateTime.Now;
                }
                else
                {
                    // First use of this category: the row is built entirely from the caller's
                    // model, so SerialNum starts at the caller's value unchanged. Type is copied
                    // from the caller rather than fixed at 0, so later calls find this row only if
                    // the caller passed Type 0.
                    entity = new DataAccess.CookbookOrder.Entities.BasicFlowRule()
                    {
                        PosNo = basicFlowRule.PosNo,
                        SerialNum = basicFlowRule.SerialNum,
                        Timestamp = basicFlowRule.Timestamp,
                        SerialNumLen = basicFlowRule.SerialNumLen,
                        Type = basicFlowRule.Type,
                        CreateDate = DateTime.Now,
                        ModifyDate = DateTime.Now
                    };
                    // Add only marks the row for insertion; the write itself happens in
                    // SaveChanges.
                    dataContext.BasicFlowRuleTable.Add(entity);
                }

                // A single SaveChanges persists either the increment, the reset or the insert
                // before the value is handed out.
                dataContext.SaveChanges();

                // Returns a new model rather than the tracked entity, so the caller holds nothing
                // tied to the disposed context. CreateDate and ModifyDate are not copied.
                return new IModuleServices.CookbookOrder.Models.BasicFlowRule()
                {
                    PosNo = entity.PosNo,
                    SerialNum = entity.SerialNum,
                    Timestamp = entity.Timestamp,
                    SerialNumLen = entity.SerialNumLen,
                    Type = entity.Type
                };
            }
        }

        /// <summary>
        /// 获取流水编号
        /// </summary>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.BasicFlowRule GetFlowRule(IModuleServices.CookbookOrder.Models.BasicFlowRule basicFlowRule)
        {
            // Runs the same read, update and save cycle as GetTranFlowRule, but against the Type 7
            // row.
            using (var dataContext = new SQLiteDataContext())
            {
                // A row inserted by this method takes its Type from the caller, so this lookup
                // finds it again only if the caller passed 7.
                var entity = dataContext.BasicFlowRuleTable.Where(p => p.Type == 7).FirstOrDefault();
                if (entity != null)
                {
                    if (entity.Timestamp == DateTime.Now.ToString("yyMMdd"))
                    {
                        entity.SerialNum += 1;
                    }
                    else
                    {
                        // Reset on a new day to the caller's SerialNum, exactly as for Type 0.
                        entity.SerialNum = basicFlowRule.SerialNum;
                    }

                    entity.Timestamp = basicFlowRule.Timestamp;
                    entity.ModifyDate = DateTime.Now;
                }
                else
                {
                    entity = new DataAccess.CookbookOrder.Entities.BasicFlowRule()
                    {
                        PosNo = basicFlowRule.PosNo,
                        SerialNum = basicFlowRule.SerialNum,
                        Timestamp = basicFlowRule.Timestamp,
                        SerialNumLen = basicFlowRule.SerialNumLen,
                        Type = basicFlowRule.Type,
                        CreateDate = DateTime.Now,
                        ModifyDate = DateTime.Now
                    };
                    dataContext.BasicFlowRuleTable.Add(entity);
                }

                // Persists the Type 7 change before the copy is built.
                dataContext.SaveChanges();

                return new IModuleServices.CookbookOrder.Models.BasicFlowRule()
                {
                    PosNo = entity.PosNo,
                    SerialNum = entity.SerialNum,
                    Timestamp = entity.Timestamp,
                    SerialNumLen = entity.SerialNumLen,
                    Type = entity.Type
                };
            }
        }

        /// <summary>
        /// 获取交易流水编号,Pay
        /// </summary>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.BasicFlowRule GetPayTranFlowRule(IModuleServices.CookbookOrder.Models.BasicFlowRule basicFlowRule)
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // The Type 1 row is counted apart from Types 0 and 7, so its serial numbers
                // advance independently of theirs.
                var entity = dataContext.BasicFlowRuleTable.Where(p => p.Type == 1).FirstOrDefault();
                if (entity != null)
                {
                    // Each Type resets on its own first call of a new day, not at midnight for all
                    // rows at once.
                    if (entity.Timestamp == DateTime.Now.ToString("yyMMdd"))
                    {
                        entity.SerialNum += 1;
                    }
                    else
                    {
                        entity.SerialNum = basicFlowRule.SerialNum;
                    }

                    // As in the other counters, the Timestamp stored here is the one the next
                    // same-day check compares against.
                    entity.Timestamp = basicFlowRule.Timestamp;
                    entity.ModifyDate = DateTime.Now;
                }
                else
                {
                    entity = new DataAccess.CookbookOrder.Entities.BasicFlowRule()
                    {
                        PosNo = basicFlowRule.PosNo,
                        SerialNum = basicFlowRule.SerialNum,
                        Timestamp = basicFlowRule.Timestamp,
                        SerialNumLen = basicFlowRule.SerialNumLen,
                        Type = basicFlowRule.Type,
                        CreateDate = DateTime.Now,
                        ModifyDate = DateTime.Now
                    };
                    dataContext.BasicFlowRuleTable.Add(entity);
                }

                // Saves the Type 1 row.
                dataContext.SaveChanges();

                return new IModuleServices.CookbookOrder.Models.BasicFlowRule()
                {
                    PosNo = entity.PosNo,
                    SerialNum = entity.SerialNum,
                    Timestamp = entity.Timestamp,
                    SerialNumLen = entity.SerialNumLen,
                    Type = entity.Type
                };
            }
        }

        /// <summary>
        /// 获取当前班次流水编号
        /// </summary>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.BasicFlowRule GetCurrentShiftFlowRule()
        {
            // Read-only: there is no SaveChanges, so the Type 2 row is reported as stored. It
            // skips the date check and increment that GetShiftFlowRule applies to the same row.
            using (var dataContext = new SQLiteDataContext())
            {
                // Stays null when no Type 2 row exists, and that null is what the caller receives.
                IModuleServices.CookbookOrder.Models.BasicFlowRule basicFlowRule = null;
                var entity = dataContext.BasicFlowRuleTable.Where(p => p.Type == 2).FirstOrDefault();
                if (entity != null)
                {
                    basicFlowRule = new IModuleServices.CookbookOrder.Models.BasicFlowRule()
                    {
                        PosNo = entity.PosNo,
                        SerialNum = entity.SerialNum,
                        Timestamp = entity.Timestamp,
                        SerialNumLen = entity.SerialNumLen,
                        Type = entity.Type
                    };
                }

                // Also returns the stored SerialNum even if its Timestamp is from an earlier day.
                return basicFlowRule;
            }
        }

        /// <summary>
        /// 获取会员卡请求流水编号
        /// </summary>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.BasicFlowRule GetCardTranFlowRule(IModuleServices.CookbookOrder.Models.BasicFlowRule basicFlowRule)
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // Selects the Type 3 row; it follows the same rules as the Type 0 counter.
                var entity = dataContext.BasicFlowRuleTable.Where(p => p.Type == 3).FirstOrDefault();
                if (entity != null)
                {
                    // A string match against today's yyMMdd keeps the count going; anything else
                    // resets it.
                    if (entity.Timestamp == DateTime.Now.ToString("yyMMdd"))
                    {
                        entity.SerialNum += 1;
                    }
                    else
                    {
                        entity.SerialNum = basicFlowRule.SerialNum;
                    }

                    entity.Timestamp = basicFlowRule.Timestamp;
                    entity.ModifyDate = DateTime.Now;
                }
                else
                {
                    entity = new DataAccess.CookbookOrder.Entities.BasicFlowRule()
                    {
                        PosNo = basicFlowRule.PosNo,
                        SerialNum = basicFlowRule.SerialNum,
                        Timestamp = basicFlowRule.Timestamp,
                        SerialNumLen = basicFlowRule.SerialNumLen,
                        Type = basicFlowRule.Type,
                        CreateDate = DateTime.Now,
                        ModifyDate = DateTime.Now
                    };
                    dataContext.BasicFlowRuleTable.Add(entity);
                }

                // Saves the Type 3 row.
                dataContext.SaveChanges();

                return new IModuleServices.CookbookOrder.Models.BasicFlowRule()
                {
                    PosNo = entity.PosNo,
                    SerialNum = entity.SerialNum,
                    Timestamp = entity.Timestamp,
                    SerialNumLen = entity.SerialNumLen,
                    Type = entity.Type
                };
            }
        }

        /// <summary>
        /// 获取POS小票/外卖单号
        /// </summary>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.BasicFlowRule GetCardTranFlowHDRule(IModuleServices.CookbookOrder.Models.BasicFlowRule basicFlowRule)
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // Selects the Type 4 row. It differs from the other counters only in its step size
                // below.
                var entity = dataContext.BasicFlowRuleTable.Where(p => p.Type == 4).FirstOrDefault();
                if (entity != null)
                {
                    if (entity.Timestamp == DateTime.Now.ToString("yyMMdd"))
                    {
                        // This counter steps by 2 within a day, so 10 becomes 12. After a reset to
                        // the caller's start value, the numbers run start, start+2, start+4, for
                        // example 1, 3, 5. The start value's parity therefore holds all day.
                        entity.SerialNum += 2;
                    }
                    else
                    {
                        // The caller's value sets the day's starting number and therefore its odd
                        // or even sequence.
                        entity.SerialNum = basicFlowRule.SerialNum;
                    }

                    entity.Timestamp = basicFlowRule.Timestamp;
                    entity.ModifyDate = DateTime.Now;
                }
                else
                {
                    entity = new DataAccess.CookbookOrder.Entities.BasicFlowRule()
                    {
                        PosNo = basicFlowRule.PosNo,
                        SerialNum = basicFlowRule.SerialNum,
                        Timestamp = basicFlowRule.Timestamp,
                        SerialNumLen = basicFlowRule.SerialNumLen,
                        Type = basicFlowRule.Type,
                        CreateDate = DateTime.Now,
                        ModifyDate = DateTime.Now
                    };
                    dataContext.BasicFlowRuleTable.Add(entity);
                }

                // Saves the Type 4 row.
                dataContext.SaveChanges();

                return new IModuleServices.CookbookOrder.Models.BasicFlowRule()
                {
                    PosNo = entity.PosNo,
                    SerialNum = entity.SerialNum,
                    Timestamp = entity.Timestamp,
                    SerialNumLen = entity.SerialNumLen,
                    Type = entity.Type
                };
            }
        }

        /// <summary>
        /// 外卖单号流水类别,获取当前外卖单号
        /// </summary>
        /// <returns></returns>
        public int GetTakeawaySerialNum()
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // Reads the same Type 6 row that GetTakeawayFlowRule advances, but without the
                // date check.
                var entity = dataContext.BasicFlowRuleTable.Where(p => p.Type == 6).FirstOrDefault();
                // Returns 0 when no Type 6 row exists. After a day change it still returns the
                // previous day's last number until GetTakeawayFlowRule runs.
                return entity == null ? 0 : entity.SerialNum;
            }
        }

        /// <summary>
        /// 获取外卖单号流水编号
        /// </summary>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.BasicFlowRule GetTakeawayFlowRule(IModuleServices.CookbookOrder.Models.BasicFlowRule basicFlowRule)
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // Selects the Type 6 row, which GetTakeawaySerialNum also reads, so calling this
                // method changes what that one returns.
                var entity = dataContext.BasicFlowRuleTable.Where(p => p.Type == 6).FirstOrDefault();
                if (entity != null)
                {
                    // The usual same-day test decides between a step of 1 and a reset.
                    if (entity.Timestamp == DateTime.Now.ToString("yyMMdd"))
                    {
                        entity.SerialNum += 1;
                    }
                    else
                    {
                        entity.SerialNum = basicFlowRule.SerialNum;
                    }

                    entity.Timestamp = basicFlowRule.Timestamp;
                    entity.ModifyDate = DateTime.Now;
                }
                else
                {
                    entity = new DataAccess.CookbookOrder.Entities.BasicFlowRule()
                    {
                        PosNo = basicFlowRule.PosNo,
                        SerialNum = basicFlowRule.SerialNum,
                        Timestamp = basicFlowRule.Timestamp,
                        SerialNumLen = basicFlowRule.SerialNumLen,
                        Type = basicFlowRule.Type,
                        CreateDate = DateTime.Now,
                        ModifyDate = DateTime.Now
                    };
                    dataContext.BasicFlowRuleTable.Add(entity);
                }

                // Saves the Type 6 row.
                dataContext.SaveChanges();

                return new IModuleServices.CookbookOrder.Models.BasicFlowRule()
                {
                    PosNo = entity.PosNo,
                    SerialNum = entity.SerialNum,
                    Timestamp = entity.Timestamp,
                    SerialNumLen = entity.SerialNumLen,
                    Type = entity.Type
                };
            }
        }

        /// <summary>
        /// 获取班次编号
        /// </summary>
        /// <returns></returns>
        public IModuleServices.CookbookOrder.Models.BasicFlowRule GetShiftFlowRule(IModuleServices.CookbookOrder.Models.BasicFlowRule basicFlowRule)
        {
            using (var dataContext = new SQLiteDataContext())
            {
                // Selects the Type 2 row, the same one GetCurrentShiftFlowRule reads. This method
                // advances it, while GetCurrentShiftFlowRule shows the stored value without
                // changing it.
                var entity = dataContext.BasicFlowRuleTable.Where(p => p.Type == 2).FirstOrDefault();
                if (entity != null)
                {
                    // A new day resets the number here to the caller's SerialNum; otherwise it
                    // steps by 1.
                    if (entity.Timestamp == DateTime.Now.ToString("yyMMdd"))
                    {
                        entity.SerialNum += 1;
                    }
                    else
                    {
                        entity.SerialNum = basicFlowRule.SerialNum;
                    }

                    entity.Timestamp = basicFlowRule.Timestamp;
                    entity.ModifyDate = DateTime.Now;
                }
                else
                {
                    entity = new DataAccess.CookbookOrder.Entities.BasicFlowRule()
                    {
                        PosNo = basicFlowRule.PosNo,
                        SerialNum = basicFlowRule.SerialNum,
                        Timestamp = basicFlowRule.Timestamp,
                        SerialNumLen = basicFlowRule.SerialNumLen,
                        Type = basicFlowRule.Type,
                        CreateDate = DateTime.Now,
                        ModifyDate = DateTime.Now
                    };
                    dataContext.BasicFlowRuleTable.Add(entity);
                }

                // Saves the Type 2 row, so a later GetCurrentShiftFlowRule reports the value
                // returned here.
                dataContext.SaveChanges();

                return new IModuleServices.CookbookOrder.Models.BasicFlowRule()
                {
                    PosNo = entity.PosNo,
                    SerialNum = entity.SerialNum,
                    Timestamp = entity.Timestamp,
                    SerialNumLen = entity.SerialNumLen,
                    Type = entity.Type
                };
            }
        }



    }
}
