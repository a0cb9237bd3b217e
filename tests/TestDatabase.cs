using LoginPage.Models;
using System;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;

namespace LoginPage.Tests
{
    /// <summary>
    /// One database per test run, made in a temp folder from the schema script that ships with the
    /// program; DataDirectory points the connection string at it. Each test seeds its own rows.
    /// Test classes derive from it, so the database exists before a test's first query.
    /// </summary>
    public abstract class TestDatabase
    {
        static TestDatabase()
        {
            string dir = Path.Combine(Path.GetTempPath(), "LoginPageTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectWork.sql"));
            using (var connection = new SQLiteConnection("data source=" + Path.Combine(dir, "ProjectWork.db")))
            {
                connection.Open();
                using (var command = new SQLiteCommand(script, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
        }

        public static ProjectWorkContext Context() => new ProjectWorkContext();

        public static T Add<T>(T entity) where T : class
        {
            using (var context = Context())
            {
                context.Set<T>().Add(entity);
                context.SaveChanges();
            }
            return entity;
        }

        /// <summary>
        /// For the calls that return before their work ends: true once the condition holds, false
        /// after ten seconds.
        /// </summary>
        public static async Task<bool> Eventually(Func<bool> condition)
        {
            for (int i = 0; i < 100; i++)
            {
                if (condition()) return true;
                await Task.Delay(100);
            }
            return condition();
        }
    }
}
