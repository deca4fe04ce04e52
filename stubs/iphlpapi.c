/*
 * Stand-in for Windows' IPHLPAPI.dll (SendARP) and ws2_32.dll (inet_addr),
 * built by stubs/env into both files. SendARP looks the address up in the
 * file that ARP_TABLE names (in the format of /proc/net/arp), else in
 * /proc/net/arp.
 */
#include <arpa/inet.h>
#include <stdio.h>
#include <stdlib.h>

#define ERROR_BAD_NET_NAME 67

unsigned int inet_addr(const char *cp)
{
    struct in_addr addr;
    return inet_aton(cp, &addr) ? addr.s_addr : INADDR_NONE;
}

int SendARP(unsigned int destIp, unsigned int srcIp, unsigned char *pMacAddr, unsigned int *pLen)
{
    const char *path = getenv("ARP_TABLE");
    FILE *table = fopen(path ? path : "/proc/net/arp", "r");
    char line[256], ip[64];
    unsigned int mac[6];
    int found = 0;

    (void)srcIp;
    if (table == NULL)
        return ERROR_BAD_NET_NAME;
    fgets(line, sizeof line, table); /* column titles */
    while (!found && fgets(line, sizeof line, table)) {
        found = sscanf(line, "%63s %*s %*s %x:%x:%x:%x:%x:%x", ip, &mac[0], &mac[1], &mac[2],
                       &mac[3], &mac[4], &mac[5]) == 7 && inet_addr(ip) == destIp;
    }
    fclose(table);
    if (!found)
        return ERROR_BAD_NET_NAME;
    for (int i = 0; i < 6; i++)
        pMacAddr[i] = (unsigned char)mac[i];
    *pLen = 6;
    return 0;
}
