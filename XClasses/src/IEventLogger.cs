using System;

namespace XClasses{
    public interface IEventLogger
    {
        void Debug(string text);
        void Warn(string text);
        void Error(string text);
        void Error(string text, Exception ex);
    }
}
