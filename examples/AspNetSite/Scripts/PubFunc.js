// PF_PubFunc: functions the platform's formula scripts call.
function IsNumber(value) { return value !== "" && !isNaN(value); }
function IsDateTime(value) { return !isNaN(Date.parse(value)); }
