using System;

namespace WebUI.Core.Mvc
{
    /// <summary>How the page reaches a method of its object.</summary>
    public enum Invoke
    {
        Ajax
    }

    /// <summary>Marks a method that the page calls.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class InvokeAttribute : Attribute
    {
        public InvokeAttribute(Invoke invoke)
        {
            Mode = invoke;
        }

        public Invoke Mode { get; private set; }
    }
}
