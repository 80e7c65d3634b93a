/*
 * Ready-made static logger; through UnityLoggerBase its messages carry the tag "Logger".
 */
using UnityEngine;

namespace ValbeTec
{
    public class Logger : UnityLoggerBase<Logger>
    { }
}
