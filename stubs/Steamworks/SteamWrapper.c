/* Stand-in for the native SteamWrapper library (the Steam achievement service) that
 * src/SocialiteSteam.cs calls through DllImport. Achievements are kept in memory for the process:
 * SetAchievement records a name, isAchievementDone reads it, ResetAchievements clears them. When
 * the environment variable STEAM_ACHIEVEMENTS names a file, they are also kept there, one name a
 * line, so the service outlives the game as the real one does: InitSteam reads it, each change
 * writes it. */
#include <stdbool.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char **achievements = NULL;
static int achievementCount = 0;

static void Forget(void) {
    int i;
    for (i = 0; i < achievementCount; i++) free(achievements[i]);
    free(achievements);
    achievements = NULL;
    achievementCount = 0;
}

static bool Add(const char *name) {
    char **grown;
    char *copy;
    grown = realloc(achievements, (achievementCount + 1) * sizeof(char *));
    if (grown == NULL) return false;
    achievements = grown;
    copy = strdup(name);
    if (copy == NULL) return false;
    achievements[achievementCount++] = copy;
    return true;
}

static void Store(void) {
    const char *path = getenv("STEAM_ACHIEVEMENTS");
    FILE *file;
    int i;
    if (path == NULL || (file = fopen(path, "w")) == NULL) return;
    for (i = 0; i < achievementCount; i++) fprintf(file, "%s\n", achievements[i]);
    fclose(file);
}

bool InitSteam(void) {
    const char *path = getenv("STEAM_ACHIEVEMENTS");
    char line[256];
    FILE *file;
    if (path != NULL && (file = fopen(path, "r")) != NULL) {
        Forget();
        while (fgets(line, sizeof line, file) != NULL) {
            line[strcspn(line, "\n")] = '\0';
            if (line[0] != '\0') Add(line);
        }
        fclose(file);
    }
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
    if (isAchievementDone(name)) return true;
    if (!Add(name)) return false;
    Store();
    return true;
}

bool ResetAchievements(void) {
    Forget();
    Store();
    return true;
}

bool Tick(void) {
    return true;
}

void ShutdownSteam(void) {
}
