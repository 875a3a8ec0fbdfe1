/*
 * Maps a User row as a plain property bag. Account and TId are non-nullable ints and the dates are
 * nullable. UserName, Password, WareHouseID and PosGroupID are strings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TorveTor.DataAccess.CookbookOrder.Entities
{
    /// <summary>
    /// Operator account; PosGroupID refers to TsGroups.
    /// </summary>
    [Table("User")]
    public class User
    {
        /// <summary>
        /// The database generates Id on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public int TId { get; set; }
        public DateTime? CreateTime { get; set; }
        public int Account { get; set; }
        public string Name { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string WareHouseID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// PosGroupID is a string with no navigation property, so the group is found by a separate
        /// query that matches its text.
        /// </summary>
        public string PosGroupID { get; set; }
    }
}
