/*
 * One set of pages for the app: the page type opened first and, for each page type, the page class and its parameter.
 */
using System;
using System.Collections.Generic;

namespace DordenorGo.Sdk.Abstractions.Infrastructure
{
    public interface IPagesConfig
    {
        string FirstPageType { get; }

        IDictionary<string, (Type PageType, object Parameter)> PageTypesMap { get; }
    }
}
