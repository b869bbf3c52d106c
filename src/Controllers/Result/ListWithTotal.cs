/*
 * Copies a sequence into a list and records its size, so TotalCount always equals the number of
 * items held.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Lanvodex.Translation.Core.Controllers.Result;

public class ListWithTotal<T>
{
    public List<T> Items { get; private set; }

    public int TotalCount { get; private set; }

    public ListWithTotal(IEnumerable<T> list)
    {
        Items = list.ToList();
        TotalCount = Items.Count;
    }
}
