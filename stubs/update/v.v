1.0.0;
CONTINUE;
[
{NORMAL,1,app.exe,app.exe,1.0.0},
{NORMAL,2,readme.txt,readme.txt,1.0.0},
{NORMAL,3,data/sub/settings.txt,data/sub/settings.txt,1.0.0}
]
