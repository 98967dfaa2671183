/*
 * Pairs an endpoint configuration name with its endpoint type; the private setters leave the
 * constructor as the only place that sets them.
 */
using System;

namespace WebInterface
{
    internal class EndpointDescription
    {
        public EndpointDescription(string name, EndPointsType t)
        {
            ConfigName = name;
            Type = t;
        }

        string configName;
        EndPointsType type;

        public string ConfigName
        {
            get { return configName; }
            private set { configName = value; }
        }

        public EndPointsType Type 
        {
            get { return type; }
            private set { type = value; }
        }
    }
}
