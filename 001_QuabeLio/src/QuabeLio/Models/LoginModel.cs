/*
 * SQLite row model that the Database class saves, reads and deletes.
 */
using SQLite;
using System;

namespace QuabeLio.Models
{
    public class LoginModel
    {
        /// <summary>
        /// SQLite assigns Id on insert, and Database replaces and deletes rows by it.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Action { get; set; }
        public string UserName { get; set; }
        public string NovaSenha { get; set; }
        public string SenhaAntiga { get; set; } = "";
    }
}
