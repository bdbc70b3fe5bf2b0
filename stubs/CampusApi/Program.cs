// Stands in for the campus server that the app talks to (see Server.cs).
CampusApi.Server.Build(args).Run();
