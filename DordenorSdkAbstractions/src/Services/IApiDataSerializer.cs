/*
 * Turns request arguments into a POST body or a GET query string.
 */
using System;
using System.Collections.Generic;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IApiDataSerializer
    {
        string ToPost(object obj);

        string ToGet(object obj, Dictionary<string, string> fieldsMap = null, Dictionary<Type, Func<string, object, string>> funcs = null);
    }
}
