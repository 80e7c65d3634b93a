/*
 * Implements IFluentdLogBuilder by passing each entry straight to FluentdEventSerializer, so every
 * registered type gets the same JSON line.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ValbeTec.Service.Fluentd
{
    public class FluentdLogBuilder : IFluentdLogBuilder
    {
        public void Append(StreamWriter writer, IDictionary<string, string> fixedParams, ILogEntry logEntry) {
            FluentdEventSerializer.Serialize(writer, fixedParams, logEntry);
        }
    }
}
