/* Stand-in for the native SteamWrapper library (the Steam achievement service) that
 * src/SocialiteSteam.cs calls through DllImport. Achievements are kept in memory for the process:
 * SetAchievement records a name, isAchievementDone reads it, ResetAchievements clears them. */
#include <stdbool.h>
#include <stdlib.h>
#include <string.h>

static char **achievements = NULL;
static int achievementCount = 0;
static const char *lastError = "";

bool InitSteam(void) {
    lastError = "";
    return true;
}

bool AchievementsReady(void) {
    return true;
}

bool isAchievementDone(const char *name) {
    int i;
    for (i = 0; i < achievementCount; i++) {
        if (strcmp(achievements[i], name) == 0) return true;
    }
    return false;
}

bool SetAchievement(const char *name) {
    char **grown;
    char *copy;
    if (isAchievementDone(name)) return true;
    grown = realloc(achievements, (achievementCount + 1) * sizeof(char *));
    if (grown == NULL) {
        lastError = "SetAchievement: out of memory";
        return false;
    }
    achievements = grown;
    copy = strdup(name);
    if (copy == NULL) {
        lastError = "SetAchievement: out of memory";
        return false;
    }
    achievements[achievementCount++] = copy;
    return true;
}

bool ResetAchievements(void) {
    int i;
    for (i = 0; i < achievementCount; i++) free(achievements[i]);
    free(achievements);
    achievements = NULL;
    achievementCount = 0;
    return true;
}

bool Tick(void) {
    return true;
}

const char *GetLastError(void) {
    return lastError;
}

void ShutdownSteam(void) {
}
