/*
 * A page the page cache can hold; two pages stand for one cache entry when their PageKey and PageParameter match.
 */
using System;

namespace Dordenor.Sdk.XF.Pages
{
    public interface ICacheablePage : IEquatable<ICacheablePage>
    {
        bool IsCached { get; set; }

        string PageKey { get; set; }

        object PageParameter { get; set; }
    }
}
