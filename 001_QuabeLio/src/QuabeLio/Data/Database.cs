/*
 * Stores LoginModel rows in a SQLite file in the app's local data folder. The constructor opens
 * the connection and waits until the table exists, and each method returns a task on that shared
 * connection.
 */
using QuabeLio.Models;
using SQLite;
using System;
using System.IO;
using System.Threading.Tasks;

namespace QuabeLio.Data
{
  public class Database
  {
    readonly SQLiteAsyncConnection _database;
    public Database()
    {
        var dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UserDatabase_v2.db3");
         _database = new SQLiteAsyncConnection(dbPath);
        _database.CreateTableAsync<LoginModel>().Wait();
    }

    public Task<int> SaveUserAsync(LoginModel user)
    {
      return _database.InsertOrReplaceAsync(user);
    }

    public Task<LoginModel> GetUserAsync()
    {
      // Yields null when the table has no rows.
      return _database.Table<LoginModel>().FirstOrDefaultAsync();
    }

    public Task<int> DeleteUserAsync(LoginModel user)
    {
      return _database.DeleteAsync(user);
    }
  }
}
