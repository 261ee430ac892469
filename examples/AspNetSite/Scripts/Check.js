// PF_ReleaseCheckScriptUrl: loaded with the page's ReleaseCheckData() checks.
