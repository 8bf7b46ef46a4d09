// Stand-in for SQLiteNetExtensions' asynchronous extension methods on sqlite-net's
// SQLiteAsyncConnection (SQLiteNetExtensionsAsync.Extensions), the ones the code calls. Same
// work as the synchronous ones: [TextBlob] properties go to their JSON text columns before a
// write and come back from them after a read.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class WriteOperations
    {
        public static async Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false)
            where T : new()
        {
            var query = conn.Table<T>();
            var elements = await (filter == null ? query : query.Where(filter)).ToListAsync().ConfigureAwait(false);
            TextBlobOperations.DeserializeAll(elements);
            return elements;
        }

        public static Task InsertWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false)
        {
            TextBlobOperations.Serialize(element);
            return conn.InsertAsync(element);
        }

        public static Task UpdateWithChildrenAsync(this SQLiteAsyncConnection conn, object element)
        {
            TextBlobOperations.Serialize(element);
            return conn.UpdateAsync(element);
        }
    }
}
