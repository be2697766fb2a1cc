// Stand-in for the payroll service: starts the in-memory replacement of its REST API.
PayrollServer.PayrollApp.Build(args).Run();
