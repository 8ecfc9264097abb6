/*
 * A set of pages given in code: the page type opened first and the page class and parameter of each page type.
 */
using System;
using System.Collections.Generic;
using DordenorGo.Sdk.Abstractions.Infrastructure;

namespace DordenorGo.Sdk.XF.Data
{
    public class PagesConfig : IPagesConfig
    {
        public PagesConfig(string firstPageType, IDictionary<string, (Type PageType, object Parameter)> pageTypesMap)
        {
            FirstPageType = firstPageType;
            PageTypesMap = pageTypesMap;
        }

        public string FirstPageType { get; }

        public IDictionary<string, (Type PageType, object Parameter)> PageTypesMap { get; }
    }
}
