/* Stand-in for Windows' nbtstat, asking nmblookup (Debian's samba-common-bin).
   Takes "-A <address>", the one form the project calls, runs "nmblookup -A <address>" as a child
   and waits for it, so that a process named nbtstat lives for the whole lookup, and prints each
   name of the answer in nbtstat's layout. */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    int fd[2];
    char line[256], name[64], code[3];
    if (argc != 3 || strcmp(argv[1], "-A") != 0 || pipe(fd) != 0)
    {
        fprintf(stderr, "usage: nbtstat -A <address>\n");
        return 1;
    }
    pid_t child = fork();
    if (child == 0)
    {
        dup2(fd[1], 1);
        close(fd[0]);
        execlp("nmblookup", "nmblookup", "-A", argv[2], (char *)NULL);
        _exit(127);
    }
    close(fd[1]);
    FILE *answer = fdopen(fd[0], "r");
    while (fgets(line, sizeof line, answer))
    {
        /* "\tPC1             <20> -         B <ACTIVE> ", with "<GROUP>" after the dash for a group name */
        if (line[0] == '\t' && sscanf(line + 1, "%63[^<]<%2[0-9a-fA-F]>", name, code) == 2)
        {
            printf("    %.15s<%c%c>  %-12sRegistered\n", name, toupper(code[0]), toupper(code[1]),
                   strstr(line, "<GROUP>") ? "GROUP" : "UNIQUE");
        }
    }
    waitpid(child, NULL, 0);
    return 0;
}
