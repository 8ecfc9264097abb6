/*
 * An empty marker attribute that carries no data or behavior.
 */
namespace Dordenor.Sdk.XF.Attributes
{
    using System;

    public class PreventBackButtonAttribute : Attribute
    {
    }
}
