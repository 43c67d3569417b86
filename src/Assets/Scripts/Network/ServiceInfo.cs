/*
 * Plain data holder for a service's name, IP address and port number, with no validation.
 */
using UnityEngine;

public class ServiceInfo 
{
    public string name;
    public string ipAddress;
    public int portNumber;
}
