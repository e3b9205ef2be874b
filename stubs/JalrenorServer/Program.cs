// Stand-in for the backend server: entry point. Start: dotnet run --project stubs/JalrenorServer -- --urls http://127.0.0.1:5080
JalrenorServer.JalrenorServerHost.Build(args).Run();
