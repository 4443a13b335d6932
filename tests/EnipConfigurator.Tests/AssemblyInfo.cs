// Формы Mono WinForms нельзя создавать в нескольких потоках сразу: тесты идут по одному.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
